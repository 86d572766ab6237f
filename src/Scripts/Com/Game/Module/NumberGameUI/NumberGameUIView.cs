/*
 * Panel view for the number mini-game. It finds the game's parent and close button on setup, turns
 * the shared AppEngine mask on in Show and off in Hide, and forwards every frame's Update to
 * curentSelect.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module.NumberGameUI
{
    public class NumberGameUIView : MiniGameView<NumberGame>
    {
        public NumberGame numberGame;

        public override void Initialize()
        {
            base.Initialize();
            miniGameParent = this.transform.FindChild("AnchorCenter/Offset/NumberGame");
            UIEventListener.Get(this.transform.FindChild("AnchorCenter/Offset/CloseButton").gameObject).onClick += CloseButtonOnClick;
        }

        public override void Show()
        {
            base.Show();
            AppEngine.instance.mask.SetActive(true);
        }

        public override void Hide()
        {
            base.Hide();
            AppEngine.instance.mask.SetActive(false);
        }

        public void Update()
        {
            curentSelect.Update();
        }
    }
}
