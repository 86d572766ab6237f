/*
 * Hosts the sudoku mini-game panel. Initialize finds the game parent node, hooks the close button
 * and wraps the tips node. Show and Hide switch the app-wide mask on and off along with the panel.
 * Each frame updates the selection, then the base view, then the tips. UpdateTips sets the tips
 * indicator from the game's state, and success forces it lit and plays its effect.
 */
using UnityEngine;
using Scripts.Com.Game.Module.PluzzleUI;
using Scripts.Com.Game.Module.TurnOverUI;

namespace Scripts.Com.Game.Module.SudokuUI
{
    public class SudokuUIView : MiniGameView<SudokuGame>
    {
        public MiniTips Tips;
        public SudokuUIView()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            miniGameParent = transform.FindChild("AnchorCenter/Offset/SudokuGame");
            UIEventListener.Get(transform.FindChild("AnchorCenter/Offset/CloseButton").gameObject).onClick += CloseButtonOnClick;
            Tips = new MiniTips(transform.FindChild("AnchorCenter/Offset/Square/Tips"));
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

        void Update()
        {
            curentSelect.Update();
            base.Update();
            Tips.Update();
        }

        public void UpdateTips()
        {
            if (currentMiniGame.gameState == GameState.Normal)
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
            Tips.Point.spriteName = "PointLight";
            Tips.Point.MakePixelPerfect();
            Tips.PlayEffect();
        }
    }
}
