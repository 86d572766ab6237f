/*
 * Shows a titled message with a single confirm button whose action depends on the type given to
 * OpenWithText. OnClick hides the dialog, closes the panel and plays the click sound before acting
 * on the type.
 */
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.Module.PowerUI;
using Scripts.Com.Game.Module.ResultUI;
using UnityEngine;

namespace Scripts.Com.Game.Module.SystemDialogUI
{
    public class TextDialog : UIParent
    {
        public UILabel DescribeLabel;
        public UILabel Label;
        int type;
        public GameObject ConfirmButton;
        public TextDialog(Transform parent) : base(parent)
        {
            Label = parent.FindChild("Label").GetComponent<UILabel>();
            DescribeLabel = parent.FindChild("DescribeLabel").GetComponent<UILabel>();
            ConfirmButton = parent.FindChild("ConfirmButton").gameObject;
            UIEventListener.Get(parent.FindChild("ConfirmButton").gameObject).onClick += OnClick;
            parent.FindChild("ConfirmButton/Label").GetComponent<UILabel>().text = UIConst.Confirm;
        }

        /// <summary>
        /// type 1-体力FB 2-金币FB
        /// </summary>
        public void OpenWithText(int type,string title,string text)
        {
            SetActive(true);
            DescribeLabel.text = text;
            Label.text = title;
            this.type = type;
        }

        /// <summary>
        /// The clicked GameObject's name is never checked, so the CancleButton sent by
        /// SystemDialogUIControler.CloseCallBack triggers the same type action as confirm.
        /// </summary>
        private void OnClick(GameObject go)
        {
            SetActive(false);
            AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();
            SoundsMgr.instance.ClickPlay();
            // Types other than 1, 2 and 3 do nothing beyond closing.
            if (type == 1)
            {
                AppFacde.instance.GetControler<ResultUIControler>().OpenView();
                AppFacde.instance.GetControler<PowerUIControler>().CloseInGame();
            }
            else if (type == 2)
            {
                AppFacde.instance.GetControler<Scripts.Com.Game.Module.GoldUI.GoldUIControler>().CloseInGame();
            }
            else if (type == 3)
            {
                AppFacde.instance.GetControler<ResultUIControler>().OpenFailedUI();
            }
        }
    }
}
