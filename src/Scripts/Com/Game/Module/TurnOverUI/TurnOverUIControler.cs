/*
 * Controller for the turn-over mini-game that loads its panel prefab from URL and otherwise uses
 * the generic mini-game controller.
 */
namespace Scripts.Com.Game.Module.TurnOverUI
{
    public class TurnOverUIControler : MiniGameControler<TurnOverUIView,TurnOverList>
    {

        public override string URL { get { return "UIPrefabs/TurnOverUI/TurnOverUIPanel"; } }

        protected override void LoadView()
        {
             LoadUrl(URL);
        }

    }
}
