namespace Scripts.Com.Game.Module.TurnOverUI
{
    public class TurnOverUIControler : MiniGameControler<TurnOverUIView,TurnOverList>
    {

        private const string URL = "UIPrefabs/TurnOverUI/TurnOverUIPanel";

        protected override void LoadView()
        {
             LoadUrl(URL);
        }

    }
}
