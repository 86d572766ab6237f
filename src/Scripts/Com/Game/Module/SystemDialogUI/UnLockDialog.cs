/*
 * Shows a confirmation dialog that asks the player to spend gold or diamonds to unlock something,
 * and applies the purchase when the player confirms. The constructor finds the child widgets,
 * fills in the fixed texts and wires the background and both buttons to one click handler, then
 * leaves the dialog hidden. OpenUnLockDialog must be called next to record the cost and open type
 * and to show the dialog. On confirm with open type 0, the handler checks the player's gold and
 * either deducts it, saves and opens help, or shows an error; other open types rely only on the
 * confirm delegate.
 */
using UnityEngine;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.Consts;

namespace Scripts.Com.Game.Module.SystemDialogUI
{
    /// <summary>
    /// 解锁弹窗
    /// </summary>
    public class UnLockDialog : UIParent
    {
        private UILabel DiamondLabel;

        private UISprite DiamondSprite;

        /// <summary>
        /// Price shown to the player and, for open type 0, deducted from the player's gold; it is
        /// set again on each open.
        /// </summary>
        private int costNum;

        /// <summary>
        /// Selects what a confirm does; only 0 has built-in handling in OnClick.
        /// </summary>
        private int openType;
        /// <summary>
        /// 取消按钮
        /// </summary>
        public GameObject CancleButton;

        /// <summary>
        /// 确认按钮
        /// </summary>
        public GameObject ConfirmButton;

        /// <summary>
        /// 取消回调
        /// </summary>
        public UIComman.VoidDelegate cancleDelegate;

        /// <summary>
        /// 确认回调
        /// </summary>
        public UIComman.VoidDelegate confirmDelegate;

        public UnLockDialog(Transform parent)
            : base(parent)
        {

            DiamondLabel = parent.FindChild("DiamondLabel").GetComponent<UILabel>();

            DiamondSprite = parent.FindChild("DiamondSprite").GetComponent<UISprite>();

            CancleButton = parent.FindChild("CancleButton").gameObject;

            ConfirmButton = parent.FindChild("ConfirmButton").gameObject;

            //确定
            parent.FindChild("ConfirmButton/Label").GetComponent<UILabel>().text = UIConst.buy;
            //取消
            parent.FindChild("CancleButton/Label").GetComponent<UILabel>().text = UIConst.Cancle;
            //描述
            parent.FindChild("DescribeLabel").GetComponent<UILabel>().text = UIConst.UnLcokNeed;
            //标题
            parent.FindChild("Label").GetComponent<UILabel>().text = UIConst.HelpTitle;

            // Background clicks go to the same handler and, because the object is not named
            // ConfirmButton, they are treated as cancel.
            UIEventListener.Get(parent.FindChild("Background").gameObject).onClick += OnClick;
            UIEventListener.Get(CancleButton).onClick += OnClick;
            UIEventListener.Get(ConfirmButton).onClick += OnClick;
            SetActive(false);
        }

        public void OpenUnLockDialog(int openType, int costType, int costNum)
        {

            this.costNum = costNum;

            this.openType = openType;

            // Any cost type other than gold shows the diamond icon.
            DiamondSprite.spriteName = costType == UnLockType.Gold ? "ResultSmallGold" : "ResultSmallDiamond";

            DiamondSprite.MakePixelPerfect();

            DiamondLabel.text = costNum.ToString();

            SetActive(true);

            // Restores the confirm button's label and background to white each time the dialog
            // opens.
            ConfirmButton.transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;

            ConfirmButton.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;

        }

        void OnClick(GameObject go)
        {
           
            if (go.name == "ConfirmButton")
            {

                // Hides this dialog before any branch, so it never stays up after a confirm.
                SetActive(false);

                if (openType == 0)
                {
                    // Example: with 120 gold and a cost of 100 the purchase goes through and
                    // leaves 20; with 80 gold the else branch shows the gold error instead.
                    if (MeVo.instance.gold >= costNum)
                    {
                        //如果是确定 直接关掉本UI
                        AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();

                        // Deducted before the save calls below so that the new balance is the one
                        // persisted.
                        MeVo.instance.gold -= costNum;

                        //开启提示
                        AppFacde.instance.GetControler<SelectLevelUI.SelectLevelUIControler>().selectLevelData.hasGetTips = true;

                        SaveDataTools.GameData.Save<IO.DataSave.MeVoDataHandle>();

                        SaveDataTools.GameData.Save<IO.DataSave.ChapterDataHandle>();

                        AppEngine.instance.mask.SetActive(false);

                        AppFacde.instance.GetControler<MainUI.MainUIControler>().OpenHelp();

                        GameCenter.GameCenterManager.instance.Buy("开启提示 LevelId=" + MeVo.instance.curCardVo.id, 1, costNum);

                    }
                    else
                    {
                        AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();

                        AppEngine.instance.mask.SetActive(false);

                        AppFacde.instance.GetControler<SystemDialogUIControler>().OpenErrorDialog(true, 0, UIConst.tipsTitle, UIConst.goldError);

                    }

                }

                // Runs after the open-type 0 handling whether or not the purchase succeeded.
                if (confirmDelegate != null)
                {
                    confirmDelegate();
                    
                }


            }
            else
            {

                if (cancleDelegate != null)
                {
                    cancleDelegate();
                  
                }

                // The cancel path closes the dialog view and the screen mask after the cancel
                // delegate has run.
                AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();

                AppEngine.instance.mask.SetActive(false);
                
            }


            SoundsMgr.instance.ClickPlay();

        }

    }

}
