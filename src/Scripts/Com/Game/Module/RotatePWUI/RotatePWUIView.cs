/*
 * Panel view for the rotating-password mini game. Initialize points miniGameParent at the node
 * that will hold the game and wires the close button, while Show and Hide turn the global input
 * mask on and off.
 */
using Scripts.Com.Game;
using UnityEngine;
using UnityLoader.Com.Loader;

namespace Scripts.Com.Game.Module.RotatePWUI
{
    public class RotatePWUIView : MiniGameView<RotatePWGame>
    {
        public RotatePWUIView()
            : base()
        {
        }



        public override void Initialize()
        {
            base.Initialize();
            miniGameParent = transform.FindChild("AnchorCenter/Offset/RotatePWGame");
            UIEventListener.Get(transform.FindChild("AnchorCenter/Offset/CloseButton").gameObject).onClick += CloseButtonOnClick;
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


    }


}
