/*
 * Asks whether to leave the current level. Either button hides the dialog, closes the dialog
 * panel, turns off the camera's obscure texture and plays the click sound. Only confirm also exits
 * the level and returns to level selection.
 */
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.Module.GameCenter;
using Scripts.Com.Game.Module.MainUI;
using Scripts.Com.Game.Module.SelectLevelUI;
using Scripts.Com.Game.Vo;
using UnityEngine;
using Scripts.Com.Game.Module.TurnOverUI;

namespace Scripts.Com.Game.Module.SystemDialogUI
{
    public class ExitDialog : UIParent
    {
        UILabel DescribeLabel;
        public ExitDialog(Transform parent) : base(parent)
        {
            DescribeLabel = parent.FindChild("DescribeLabel").GetComponent<UILabel>();
            DescribeLabel.text = UIConst.exitGame;
            UIEventListener.Get(parent.FindChild("CancleButton").gameObject).onClick += OnClick;
            UIEventListener.Get(parent.FindChild("ConfirmButton").gameObject).onClick += OnClick;
            parent.FindChild("ConfirmButton/Label").GetComponent<UILabel>().text = UIConst.Confirm;
            parent.FindChild("CancleButton/Label").GetComponent<UILabel>().text = UIConst.Cancle;
        }

        private void OnClick(GameObject go)
        {
            parent.SetActive(false);
            AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();
            if (go.name == "ConfirmButton")
            {
                // Confirm exits the card and swaps the main UI for the common UI and level select.
                // It then clears main UI data and reports the exit to GameCenterManager as a
                // failed level, with the level id and night flag in the message.
                AppMap.instance.ExitCard();
                AppFacde.instance.GetControler<MainUIControler>().CloseView();
                AppFacde.instance.GetControler<CommanUI.CommanUIControler>().OpenView();
                AppFacde.instance.GetControler<SelectLevelUIControler>().OpenView();
                AppFacde.instance.GetControler<MainUIControler>().ClearData();
                GameCenterManager.instance.FailLevel("退出关卡 "+MeVo.instance.curCardVo.id+" isNight="+MeVo.instance.isNight);
            }
            CameraMgr.instance.obscureTexture.enabled = false;
            SoundsMgr.instance.ClickPlay();
        }
    }
}
