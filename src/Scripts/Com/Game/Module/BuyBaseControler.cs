/*
 * Holds the shared open and close logic for purchase windows. The window can be opened normally
 * through OpenView, or in game through OpenInGame, which builds the view on first use. isMainUI
 * records which of the two paths was used last.
 */
using UnityEngine;
namespace Scripts.Com.Game.Module
{
    public class BuyBaseControler<Template> : BaseControler<Template>, IBuyBaseControler where Template : BuyBaseView
    {
        public bool isMainUI;
        public BuyBaseControler() : base()
        {
        }

        /// <summary>
        /// Requires that the view already exists, so it must follow an OpenInGame or OpenView call.
        /// </summary>
        public void CloseInGame()
        {
            baseView.HideInGame();
            enabled = false;
        }
        public void OpenInGame(int type)
        {
            // The view is loaded, initialized and linked back to this controller only on the first
            // call, or again after a subclass has set baseView to null.
            if (baseView == null)
            {
                LoadView();
                baseView.Initialize();
                baseView.controler = this;
            }
            baseView.ShowInGame(type);
            isMainUI = true;
            enabled = true;
        }
        public override void OpenView()
        {
            base.OpenView();
            isMainUI = false;
        }
    }
}
