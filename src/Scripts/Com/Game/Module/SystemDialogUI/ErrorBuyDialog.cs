/*
 * Tells the player a purchase could not be made and offers to open the matching store.
 * OpenWithText records whether a game is in progress and the shortage type, and OnClick uses both.
 * Confirm opens the gold, diamond or power store, in its in-game form when isInGame is set. Cancel
 * sends an in-game player on to the results or the main UI help.
 */
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module.DiamondUI;
using Scripts.Com.Game.Module.GoldUI;
using Scripts.Com.Game.Module.MainUI;
using Scripts.Com.Game.Module.PowerUI;
using Scripts.Com.Game.Module.ResultUI;
using UnityEngine;

namespace Scripts.Com.Game.Module.SystemDialogUI
{
    ///type 0-金币不足 1-钻石不足 2-无体力
    public class ErrorBuyDialog : UIParent
    {
        public UILabel DescribeLabel;
        public UILabel Label;
        int type;
        bool isInGame;
        public ErrorBuyDialog(Transform parent) : base(parent)
        {
            Label = parent.FindChild("Label").GetComponent<UILabel>();
            DescribeLabel = parent.FindChild("DescribeLabel").GetComponent<UILabel>();
            parent.FindChild("ConfirmButton/Label").GetComponent<UILabel>().text = UIConst.buy;
            parent.FindChild("CancleButton/Label").GetComponent<UILabel>().text = UIConst.Cancle;
            UIEventListener.Get(parent.FindChild("ConfirmButton").gameObject).onClick += OnClick;
            UIEventListener.Get(parent.FindChild("CancleButton").gameObject).onClick += OnClick;
        }

        /// <summary>
        /// OnClick's routing depends on the stored type and isInGame, so this must be called before
        /// either button is pressed.
        /// </summary>
        public void OpenWithText(bool isInGame, int type, string title, string text)
        {
            this.isInGame = isInGame;
            SetActive(true);
            DescribeLabel.text = text;
            Label.text = title;
            this.type = type;
        }

        private void OnClick(GameObject go)
        {
            if (go.name == "ConfirmButton")
            {
                // Both branches first hide this dialog, close the dialog panel and clear the
                // app-wide mask, and only then open anything else.
                SetActive(false);
                AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();
                AppEngine.instance.mask.SetActive(false);
                if (isInGame)
                {
                    // The same type number is passed on to OpenInGame. A type outside 0 to 2
                    // matches no case and opens nothing.
                    switch (type)
                    {
                        case 0:
                            AppFacde.instance.GetControler<GoldUIControler>().OpenInGame(type);
                            break;
                        case 1:
                            AppFacde.instance.GetControler<DiamondUIControler>().OpenInGame(type);
                            break;
                        case 2:
                            AppFacde.instance.GetControler<PowerUIControler>().OpenInGame(type);
                            break;
                    }
                }
                else
                {
                    // Outside a game the store opens as its normal view instead.
                    switch (type)
                    {
                        case 0:
                            AppFacde.instance.GetControler<GoldUIControler>().OpenView();
                            break;
                        case 1:
                            AppFacde.instance.GetControler<DiamondUIControler>().OpenView();
                            break;
                        case 2:
                            AppFacde.instance.GetControler<PowerUIControler>().OpenView();
                            break;
                    }
                }
            }
            else
            {
                // Cancel is also reached from SystemDialogUIControler.CloseCallBack, which invokes
                // OnClick with a GameObject named CancleButton.
                SetActive(false);
                AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();
                AppEngine.instance.mask.SetActive(false);
                if (isInGame)
                {
                    // In a game, type 2 goes on to the result view and every other type to the
                    // main UI help; outside a game, cancel only closes.
                    if (type == 2)
                    {
                        AppFacde.instance.GetControler<ResultUIControler>().OpenView();
                    }
                    else
                    {
                        AppFacde.instance.GetControler<MainUIControler>().OpenHelp();
                    }
                }
                else
                { 
                }
            }
            SoundsMgr.instance.ClickPlay();
        }
    }
}
