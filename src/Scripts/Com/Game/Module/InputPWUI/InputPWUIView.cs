/*
 * Hosts the password mini game panel. It wires the close button and shows the global input mask
 * while the panel is open. When viewData.type is not 0 it also shows the wheel-mode background
 * named by the static view data. Once a hide animation finishes, that background's atlas texture
 * is unloaded.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module.InputPWUI
{
    public class InputPWUIView : MiniGameView<InputPWMiniGame>
    {
        public UISprite Background;
        public UISprite ClickPWBackground;
        public override void Initialize()
        {
            base.Initialize();
           
            UIEventListener.Get(transform.FindChild("AnchorCenter/Offset/CloseButton").gameObject).onClick += CloseButtonOnClick;

            // The mini game looks up its input parts under this transform.
            miniGameParent = transform;
            Background = transform.FindChild("AnchorCenter/Offset/Background").GetComponent<UISprite>();
            ClickPWBackground = transform.FindChild("AnchorCenter/Offset/ClickPWBackground").GetComponent<UISprite>();
        }

        public override void Show()
        {
            base.Show();

            // The mask is shown while the panel is open and removed again in Hide.
            AppEngine.instance.mask.SetActive(true);

            // Any type other than 0 shows the wheel background named by inputBackPic; type 0 hides
            // it.
            if (viewData.type != 0)
            {
                ClickPWBackground.enabled = true;
                ClickPWBackground.spriteName = viewData.staticViewVo.inputBackPic;
                ClickPWBackground.MakePixelPerfect();
            }
            else
            {
                ClickPWBackground.enabled = false;
            }
        }

        protected override void OnAnimationComplete()
        {
            base.OnAnimationComplete();
            if (currentAnimationState == MyAnimationState.Hided)
            {
                // The texture is released only after the hide tween ends, so the background stays
                // drawn while it animates out.
                Resources.UnloadAsset(ClickPWBackground.atlas.texture);
            }
        }

        public override void Hide()
        {
            base.Hide();
            AppEngine.instance.mask.SetActive(false);
        }
    }
}
