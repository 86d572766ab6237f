/*
 * Panel view for the turn-over mini-game. It tells the base view where the card grid lives, wires
 * the close button, keeps the screen mask up while shown, and drives the tip indicator.
 */
using UnityEngine;
using Scripts.Com.Game.Module.PluzzleUI;

namespace Scripts.Com.Game.Module.TurnOverUI
{
    public class TurnOverUIView : MiniGameView<TurnOverList>
    {
        /// <summary>
        /// 提示精灵
        /// </summary>
        public MiniTips Tips; 

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The base view places the mini-game under this transform.
            miniGameParent = transform.FindChild("AnchorCenter/Offset/TurnOverList");

            UIEventListener.Get(transform.FindChild("AnchorCenter/Offset/CloseButton").gameObject).onClick += CloseButtonOnClick;

            Tips = new MiniTips(transform.FindChild("AnchorCenter/Offset/Square/Tips"));

        }

        public override void Show()
        {
            base.Show();

            // The mask is raised after base.Show and lowered before base.Hide.
            AppEngine.instance.mask.SetActive(true);

        }

        public override void Hide()
        {
            AppEngine.instance.mask.SetActive(false);

            base.Hide();
        }

        private void Update()
        {

            // curentSelect.Update runs first each frame, before the base view and the tips update.
            curentSelect.Update();

            base.Update();

            Tips.Update();

        }

        public void UpdateTips()
        {

            // gameState 1 lights the point sprite and shows the tip label; any other state dims
            // the point and hides the label.
            if (currentMiniGame.gameState == 1)
            {
                Tips.Label.enabled = true;
                Tips.Point.spriteName = "PointLight";
            }
            else
            {
                Tips.Label.enabled = false;
                Tips.Point.spriteName = "Point";
            }

            Tips.Point.MakePixelPerfect();

        }

        protected override void OnSuccess(ViewData viewData)
        {
            base.OnSuccess(viewData);

            Tips.Label.enabled = true;
            // A finished game always shows the lit tip and plays its effect, whatever the
            // gameState.
            Tips.Point.spriteName = "PointLight";
           

            Tips.Point.MakePixelPerfect();
            Tips.PlayEffect();

        }

    }
}
