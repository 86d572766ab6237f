namespace Scripts.Com.Game.Module.InputPWUI
{
    public class InputPWUIControler : MiniGameControler<InputPWUIView,InputPWMiniGame>
    {
        private const string URL = "UIPrefabs/InputPWUI/InputPWUIPanel";

        protected override void LoadView()
        {
            base.LoadUrl(URL);
        }
    }
}
