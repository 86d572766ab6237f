/*
 * Panel view of the clue mini game: it finds where the game goes and hooks the close button, and
 * while the panel is shown it turns on the engine's shared mask.
 */
using UnityEngine;
using Scripts.Com.Game.Module.TurnOverUI;
using Scripts.Com.Game.Vo;

namespace Scripts.Com.Game.Module.ClueUI
{
    public class ClueUIView : MiniGameView<ClueUIGame>
    {
        public ClueUIView()
        {
        }

        override public void Initialize()
        {
            base.Initialize();

            // The game object is built under this child, so the prefab must contain this path.
            miniGameParent = transform.FindChild("AnchorCenter/Offset/ClueUIGame");

            UIEventListener.Get(transform.FindChild("AnchorCenter/Offset/CloseButton").gameObject).onClick += CloseButtonOnClick;
        }

        override public void Show()
        {
            base.Show();

            AppEngine.instance.mask.SetActive(true);
        }

        override public void Hide()
        {
            base.Hide();
 
            // The mask is turned off again on hide, so its state follows the panel's visibility.
            AppEngine.instance.mask.SetActive(false);
        }
    }
}
