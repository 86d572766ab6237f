namespace Scripts.Com.Game.Module.NumberGameUI
{
    public class NumberGameUIControler : MiniGameControler<NumberGameUIView,NumberGame>
    {
        private const string URL = "UIPrefabs/NumberGameUI/NumberGameUIPanel";
        protected override void LoadView()
        {
            LoadUrl(URL);
        }
    }
}
