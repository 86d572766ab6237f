/*
 * Has the mini-game controller base load the NumberGame view from the NumberGameUIPanel prefab
 * path.
 */
namespace Scripts.Com.Game.Module.NumberGameUI
{
    public class NumberGameUIControler : MiniGameControler<NumberGameUIView,NumberGame>
    {
        public override string URL { get { return "UIPrefabs/NumberGameUI/NumberGameUIPanel"; } }
        protected override void LoadView()
        {
            LoadUrl(URL);
        }
    }
}
