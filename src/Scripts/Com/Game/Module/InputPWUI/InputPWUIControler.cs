/*
 * Opens the password mini game view from the InputPWUIPanel prefab path.
 */
namespace Scripts.Com.Game.Module.InputPWUI
{
    public class InputPWUIControler : MiniGameControler<InputPWUIView,InputPWMiniGame>
    {
        public override string URL { get { return "UIPrefabs/InputPWUI/InputPWUIPanel"; } }

        protected override void LoadView()
        {
            base.LoadUrl(URL);
        }
    }
}
