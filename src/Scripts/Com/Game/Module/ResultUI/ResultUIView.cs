/*
 * Drives the end-of-level result screen. Show reads the static isSuccess and star flags, which
 * must be set before it runs, and picks one panel: the revive dialog on failure, the day success
 * panel with three stars and their rewards, or the night success panel with the gold earned. On
 * failure the revive dialog either buys a revive through PaymentManager or, when cancelled, opens
 * the failure panel via OpenFailedView. The next-level and restart buttons close the view at once
 * and defer DelayNextLevel or DelayRestart through TimeMgr. Both check power, then call EnterLevel
 * or fall back to ExitGame, which returns to chapter selection.
 */
using System;
using UnityEngine;

namespace Scripts.Com.Game.Module.ResultUI
{
    /// <summary>
    /// Initialize must run before Show, Hide or any button callback, since all of them use the
    /// objects it looks up.
    /// </summary>
    public class ResultUIView : BaseView 
    {
        /// <summary>
        /// 星星的对象数组
        /// </summary>
        public StarItem[] starItemArray;

        /// <summary>
        /// 第一颗星星是否获得
        /// </summary>
        public static bool isGetStar1 = false;

        /// <summary>
        /// 第二颗星星是否获得
        /// </summary>
        public static bool isGetStar2 = false;

        /// <summary>
        /// 第三颗星星是否获得
        /// </summary>
        public static bool isGetStar3 = false;
        /// <summary>
        /// 是否游戏成功
        /// </summary>
        public static bool isSuccess = false;

        /// <summary>
        /// 底部返回按钮
        /// </summary>
        GameObject ReturnButton;

        /// <summary>
        /// 中心面板
        /// </summary>
        GameObject AnchorCenter;

        /// <summary>
        /// 中心失败面板
        /// </summary>
        GameObject AnchorCenterFail;

        /// <summary>
        /// 领取武器碎片提示
        /// </summary>
        GameObject PieceAward;

        /// <summary>
        /// 夜战胜利面板
        /// </summary>
        NightSuccess nightSuccess;

        /// <summary>
        /// 复活对话框
        /// </summary>
        ReviveDialog reviveDialog;

        public override void Initialize()
        {
            base.Initialize();
            // The revive dialog sits under its own anchor, AnchorCenterRD, so Show can toggle it
            // apart from the success panels.
            reviveDialog = new ReviveDialog(transform.FindChild("AnchorCenterRD/Offset/ReviveDialog"));
            Transform starArrayTransform = transform.FindChild("AnchorCenter/Offset/Stars");
            AnchorCenter = transform.FindChild("AnchorCenter").gameObject;
            AnchorCenterFail = transform.FindChild("AnchorCenterFail").gameObject;
            PieceAward = transform.FindChild("AnchorCenter/Offset/PieceAward").gameObject;
            nightSuccess = new NightSuccess(transform.FindChild("AnchorCenterNight"));
            nightSuccess.SuccessLabel.text = Consts.UIConst.NightSuccessTips;
            // The night panel's restart button shares OnClick; the button's GameObject name
            // decides the branch taken there.
            UIEventListener.Get(nightSuccess.RestartButton).onClick += OnClick;
            // All result panels start hidden, and Show decides which one appears.
            nightSuccess.SetActive(false);
            AnchorCenter.SetActive(false);
            AnchorCenterFail.SetActive(false);
            // The number of star slots comes from the child count, so the children must be named
            // StarItem0, StarItem1 and so on in sequence. Show addresses slots 0 to 2, so at least
            // three are needed.
            int starNum = starArrayTransform.childCount;
            starItemArray = new StarItem[starNum];
            for (int i = 0; i < starNum; i++)
            {
                starItemArray[i] = new StarItem(starArrayTransform.FindChild("StarItem"+i.ToString()));
                // The first slot gets starType1, the second starType2, and every later slot
                // starType3.
                if (i == 0)
                {
                    starItemArray[i].SetDescribeLabel(Consts.UIConst.starType1);
                }
                else if (i == 1)
                {
                    starItemArray[i].SetDescribeLabel(Consts.UIConst.starType2);
                }
                else
                {
                    starItemArray[i].SetDescribeLabel(Consts.UIConst.starType3);
                }
                // Every slot shows the gold icon until Show reads the real reward type.
                starItemArray[i].SetRewardType(false);
            }
            // All four result-panel buttons share one handler; see OnClick for how they are told
            // apart.
            UIEventListener.Get(transform.FindChild("AnchorCenter/Offset/FaceBookButton").gameObject).onClick += OnClick;
            UIEventListener.Get(transform.FindChild("AnchorCenter/Offset/NextLevelButton").gameObject).onClick += OnClick;
            UIEventListener.Get(transform.FindChild("AnchorCenter/Offset/RestartButton").gameObject).onClick += OnClick;
            UIEventListener.Get(transform.FindChild("AnchorCenterFail/Offset/RestartButton").gameObject).onClick += OnClick;
            ReturnButton = transform.FindChild("AnchorTopRight/Offset/ReturnButton").gameObject;
            UIEventListener.Get(ReturnButton).onClick += ReturnButtonOnClick;
            // The return button stays hidden until the show animation finishes; see
            // OnAnimationComplete.
            ReturnButton.SetActive(false);
            PieceAward.SetActive(false);
        }

        /// <summary>
        /// 展示界面
        /// </summary>
        public override void Show()
        {
            // Exactly one of three panels ends up visible: the revive dialog on failure, the night
            // panel on success at night, and AnchorCenter on success by day.
            reviveDialog.SetActive(!isSuccess);
            AnchorCenter.SetActive(isSuccess && !Vo.MeVo.instance.isNight);
            nightSuccess.SetActive(isSuccess&& Vo.MeVo.instance.isNight);
            // The gold label is filled even when the night panel stays hidden.
            nightSuccess.GoldNum.text = AppFacde.instance.GetControler<MainUI.MainUIControler>().currentNightGetGold.ToString();
            // The fail panel is reset here and only appears after the player cancels the revive
            // dialog.
            AnchorCenterFail.SetActive(false);
            ReturnButton.SetActive(false);
            // Passing false selects the single-star sprites: Star when the star is earned, Star1
            // when it is not.
            starItemArray[0].SetStar(isGetStar1,false);
            starItemArray[1].SetStar(isGetStar2,false);
            starItemArray[2].SetStar(isGetStar3,false);
            // Unearned stars hide their reward label and icon, although the loop below still sets
            // their type and amount.
            starItemArray[0].SetGetGold(isGetStar1);
            starItemArray[1].SetGetGold(isGetStar2);
            starItemArray[2].SetGetGold(isGetStar3);
            // starAward must hold at least three "type|amount" entries separated by ';'. For
            // example, "1|5;0|100;0|200" gives slot 0 a diamond with 5, and slots 1 and 2 gold
            // with 100 and 200. Fewer entries, or non-numeric parts, throw before base.Show runs.
            string[] goldStr = Vo.MeVo.instance.curCardVo.starAward.Split(';');
            int rewardType;
            int rewardNum;
            for (int i = 0; i < 3; i++)
            {
                rewardType = int.Parse(goldStr[i].Split('|')[0]);
                rewardNum = int.Parse(goldStr[i].Split('|')[1]);
                starItemArray[i].SetRewardType(rewardType ==1);
                starItemArray[i].SetNum(rewardNum);
            }
           base.Show();
           // The global mask stays on while the result screen is open, and Hide turns it off
           // again.
           AppEngine.instance.mask.SetActive(true);
           // The main UI view is closed only if it has been created.
           if (AppFacde.instance.GetControler<MainUI.MainUIControler>().baseView != null)
           {
               AppFacde.instance.GetControler<MainUI.MainUIControler>().CloseView();
           }
           AppFacde.instance.GetControler<NewbieUI.NewbieUIControler>().CloseView();
        }

        /// <summary>
        /// 失败界面
        /// </summary>
        public void OpenFailedView()
        {
            // On success this keeps the fail panel hidden, so calling it has no visible effect.
            AnchorCenterFail.SetActive(!isSuccess);
        }

        /// <summary>
        /// 隐藏界面
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            // Hiding the return button again makes the next Show wait for its animation before the
            // button can be used.
            ReturnButton.SetActive(false);
            AppEngine.instance.mask.SetActive(false);
        }

        /// <summary>
        /// 动画播放完毕
        /// </summary>
        protected override void OnAnimationComplete()
        {
            base.OnAnimationComplete();
            // The return button appears only after the show animation completes, not after the
            // hide animation.
            if (currentAnimationState == MyAnimationState.Showed)
            {
                ReturnButton.SetActive(true);
            }
        }

        /// <summary>
        /// 返回按钮回调
        /// </summary>
        /// <param name="go"></param>
        public void ReturnButtonOnClick(GameObject go)
        {
            // Leaves the level, reopens the common UI and level selection, clears the main UI
            // data, and then closes this view.
            AppMap.instance.ExitCard();
            AppFacde.instance.GetControler<CommanUI.CommanUIControler>().OpenView();
            AppFacde.instance.GetControler<SelectLevelUI.SelectLevelUIControler>().OpenView();
            AppFacde.instance.GetControler<MainUI.MainUIControler>().ClearData();
            AppFacde.instance.GetControler<ResultUIControler>().CloseView();
            SoundsMgr.instance.ClickPlay();

        }

        /// <summary>
        /// 点击回调
        /// </summary>
        /// <param name="go"></param>
        public void OnClick(GameObject go)
        {
            // Buttons are matched by GameObject name, so the RestartButton on the day, fail and
            // night panels all take the same branch. FaceBookButton only plays the click sound.
            switch (go.name)
            {
                case "FaceBookButton":
                    break;
                case "NextLevelButton":
                    // The view closes right away, and the level switch runs later through TimeMgr.
                    TimeMgr.instance.InvokeFunction(1, 200, 0, DelayNextLevel);
                    controler.CloseView();
                    break;
                case "RestartButton":
                    TimeMgr.instance.InvokeFunction(1, 200, 0, DelayRestart);
                    controler.CloseView();
                    break;
                default:
                    break;
            }
            SoundsMgr.instance.ClickPlay();
        }

        /// <summary>
        /// 重新开始
        /// </summary>
        public void DelayRestart()
        {
            SelectLevelUI.SelectLevelUIControler levelControler = AppFacde.instance.GetControler<SelectLevelUI.SelectLevelUIControler>();
            // Compares current power with the selected level's powerCost. When power is short, an
            // error dialog opens, and the result view is already closed by OnClick.
            if (Vo.MeVo.instance.power >= levelControler.selectLevelData.staticCardVo.powerCost)
            {
                EnterLevel();
            }
            else
            {
                AppFacde.instance.GetControler<SystemDialogUI.SystemDialogUIControler>().OpenErrorDialog(true, 2, Consts.UIConst.tipsTitle, Consts.UIConst.powerError);
            }
        }

        /// <summary>
        /// 进入下一关
        /// </summary>
        public void DelayNextLevel()
        {
            SelectLevelUI.SelectLevelUIControler levelControler = AppFacde.instance.GetControler<SelectLevelUI.SelectLevelUIControler>();
            // The power check uses the cost of the level selected before selectIndex advances.
            if (Vo.MeVo.instance.power >= levelControler.selectLevelData.staticCardVo.powerCost)
            {
                // For example, with 10 levels in the chapter, selectIndex 3 becomes 4 and that
                // level is entered, while selectIndex 9 falls through to the chapter branch.
                if (levelControler.selectIndex < levelControler.selectLevelUIData.levelDataArray.Length - 1)
                {
                    levelControler.selectIndex++;
                    EnterLevel();
                }
                else
                {
                    // currentSelectedChapter is compared with the number of entries in the chapter
                    // selection view's list.
                    if (SelectLevelUI.SelectLevelUIControler.currentSelectedChapter < AppFacde.instance.GetControler<SelectChapterUI.SelectChapterUIControler>().baseView.selectChapterList.chapterDataArray.Length)
                    {
                        // isOpen is read at index currentSelectedChapter before the increment. The
                        // chapter then advances, the chapter view's selection is updated, and the
                        // level index is reset to 0.
                        if (SaveDataTools.GameData.GetDataHandle<IO.DataSave.ChapterDataHandle>().baseMessageData.chapterDataArray[SelectLevelUI.SelectLevelUIControler.currentSelectedChapter].isOpen)
                        {
                            SelectLevelUI.SelectLevelUIControler.currentSelectedChapter++;
                            AppFacde.instance.GetControler<SelectChapterUI.SelectChapterUIControler>().SetSelectChapter(SelectLevelUI.SelectLevelUIControler.currentSelectedChapter);
                            levelControler.selectIndex = 0;
                            // If the new chapter yields no selected card, the game exits to
                            // chapter selection instead.
                            if (levelControler.curentSelectedCard != null)
                            {
                                EnterLevel();
                            }
                            else
                            {
                                ExitGame();
                                Debug.LogError("当前章节没有关卡!退出游戏");
                            }
                        }
                        else
                        {
                            ExitGame();
                            Debug.LogError("当前章节尚未开启！");
                        }

                    }
                    else
                    {
                        // Past the last chapter, the player is sent back to chapter selection.
                        Debug.LogError("已经是最后一关！");
                        ExitGame();
                    }
                }
            }
            else
            {
                AppFacde.instance.GetControler<SystemDialogUI.SystemDialogUIControler>().OpenErrorDialog(true, 2, Consts.UIConst.tipsTitle, Consts.UIConst.powerError);
            }
        }



        /// <summary>
        /// 进入关卡
        /// </summary>
        private void EnterLevel()
        {
            // continuousTimes is reset on every level entry, and ExitGame resets it too.
            ResultUIControler.continuousTimes = 0;
            SelectLevelUI.SelectLevelUIControler levelControler = AppFacde.instance.GetControler<SelectLevelUI.SelectLevelUIControler>();

            // A locked level is never entered; the game exits to chapter selection instead.
            if (levelControler.selectLevelData.isLock)
            {
                Debug.LogError("当前关卡尚未开启！，退出游戏");
                ExitGame();
                return;
            }

            // The previous level's map and main UI data are cleared before EnterCard loads the new
            // level with the current night flag.
            AppMap.instance.ClearCardData();
            AppFacde.instance.GetControler<MainUI.MainUIControler>().ClearData();
            AppMap.instance.EnterCard(levelControler.selectLevelData.staticCardVo.id, Vo.MeVo.instance.isNight);
            AppFacde.instance.GetControler<MainUI.MainUIControler>().OpenView();
            MainUI.MainUIControler.EnterLevel();
            // Reports the level start to GameCenter with a text holding the level id and the night
            // flag.
            GameCenter.GameCenterManager.instance.StartLevel("level id= " +levelControler.selectLevelData.staticCardVo.id+" isNight= "+Vo.MeVo.instance.isNight.ToString());

        }


        /// <summary>
        /// 退出关卡
        /// </summary>
        public void ExitGame()
        {
            AppMap.instance.ExitCard();
            AppFacde.instance.GetControler<MainUI.MainUIControler>().ClearData();
            // Opening chapter selection is deferred through TimeMgr so that it runs after the
            // level has been exited.
            TimeMgr.instance.InvokeFunction(1, 0, 0, DelayOpenView);
            ResultUIControler.continuousTimes = 0;
        }

        
        /// <summary>
        /// 调整顺序防止点按钮有黑边
        /// </summary>
        private void DelayOpenView()
        {
            AppFacde.instance.GetControler<CommanUI.CommanUIControler>().OpenView();
            AppFacde.instance.GetControler<SelectChapterUI.SelectChapterUIControler>().OpenView();
            AppFacde.instance.GetControler<CommanUI.CommanUIControler>().OnSetOpenPanel(AppFacde.instance.GetControler<SelectChapterUI.SelectChapterUIControler>());
            AppFacde.instance.GetControler<SelectChapterUI.SelectChapterUIControler>().baseView.selectChapterList.parent.GetComponent<UIPanel>().Refresh();
        }

        private void OnDestroy()
        {
            // Removes the revive payment callback that the ReviveDialog constructor registered
            // under the same reviveId.
            PaymentManager.RemoveId(ResultUIControler.reviveId);
        }
    }

    /// <summary>
    /// 复活对话框
    /// </summary>
    public class ReviveDialog :UIParent
    {
        /// <summary>
        /// 说明
        /// </summary>
        public UILabel DescribeLabel;

        /// <summary>
        /// 价格
        /// </summary>
        public UILabel NumLabel;

        /// <summary>
        /// 复活价格
        /// </summary>
        int cost = 20;


        /// <summary>
        /// Sets the button and description texts and registers OnBuySuccess for reviveId. The
        /// closing SetActive(false) replaces the 20 written to NumLabel with
        /// ResultUIControler.intervalCost.
        /// </summary>
        public ReviveDialog(Transform parent):base(parent)
        {
            Transform cancleButton = parent.FindChild("CancleButton");
            cancleButton.FindChild("Label").GetComponent<UILabel>().text = Consts.UIConst.Cancle;
            UIEventListener.Get(cancleButton.gameObject).onClick += ButtonOnClick;

            Transform confirmButton = parent.FindChild("ConfirmButton");
            confirmButton.FindChild("Label").GetComponent<UILabel>().text = Consts.UIConst.ReviveText;
            UIEventListener.Get(confirmButton.gameObject).onClick += ButtonOnClick;
            DescribeLabel = parent.FindChild("Cost/DescribeLabel").GetComponent<UILabel>();
            DescribeLabel.text = Consts.UIConst.ReviveTips;
            NumLabel = parent.FindChild("Cost/NumLabel").GetComponent<UILabel>();
            NumLabel.text = cost.ToString();
            SetActive(false);

            PaymentManager.Register(ResultUIControler.reviveId, OnBuySuccess);
        }


        /// <summary>
        /// Runs once payment for reviveId succeeds: it closes the result view, revives the battle,
        /// reopens the main UI through OpenViewNotRestNum, reports a purchase priced at
        /// intervalCost, and hides the dialog.
        /// </summary>
        public void OnBuySuccess(string productId)
        {
            AppFacde.instance.GetControler<ResultUIControler>().CloseView();
            Vo.MeVo.instance.battleControler.Revive();
            AppFacde.instance.GetControler<MainUI.MainUIControler>().OpenViewNotRestNum();
            GameCenter.GameCenterManager.instance.Pay((double)ResultUIControler.intervalCost, 5, "复活", 1, 20);
            SetActive(false);

        }
        private void ButtonOnClick(GameObject go)
        {
            // Confirm only requests payment, and the dialog stays open until OnBuySuccess runs.
            // Any other button opens the fail panel and hides the dialog.
            if (go.name == "ConfirmButton")
            {
                PaymentManager.RequestPayment(ResultUIControler.reviveId);
            }
            else
            {
               AppFacde.instance.GetControler<ResultUIControler>().OpenFailedView();
               SetActive(false);
            }

        }

        public override void SetActive(bool isActive)
        {
            // The price is refreshed from ResultUIControler.intervalCost on every show or hide.
            cost = ResultUIControler.intervalCost;
            NumLabel.text = cost.ToString();
            base.SetActive(isActive);
            // Toggles a Mask object three levels above the dialog. With the path
            // AnchorCenterRD/Offset/ReviveDialog, that is the Mask child of the result view's
            // root.
            parent.transform.parent.parent.parent.FindChild("Mask").gameObject.SetActive(isActive);
        }
    }

    //星星组件
    public class StarItem :UIParent
    {
        public UILabel AwardLabel;

        public UILabel DescribeLabel;

        public UISprite RewardIcon;
        
        public UISprite Star;

        /// <summary>
        /// Expects child objects named AwardLabel, DescribeLabel, RewardIcon and Star under the
        /// slot.
        /// </summary>
        public StarItem(Transform parent):base(parent)
        {
            AwardLabel = parent.FindChild("AwardLabel").GetComponent<UILabel>();
            DescribeLabel = parent.FindChild("DescribeLabel").GetComponent<UILabel>();
            RewardIcon = parent.FindChild("RewardIcon").GetComponent<UISprite>();
            Star = parent.FindChild("Star").GetComponent<UISprite>();
        }

        /// <summary>
        /// 设置星星
        /// </summary>
        /// <param name="isGet"></param>
        /// <param name="isTwo"></param>
        public void SetStar(bool isGet, bool isTwo)
        {
            // There are four sprite names: Star or Star2 when earned, and Star1 or Star3 when not,
            // with isTwo choosing the second of each pair.
            if (isGet)
            {
                if (isTwo)
                {
                    Star.spriteName = "Star2";
                }
                else
                {
                    Star.spriteName = "Star";
                }
               
            }else
            {
                if (isTwo)
                {
                    Star.spriteName = "Star3";
                }
                else
                {
                    Star.spriteName = "Star1";
                }
            }
            // Resizes the widget to the new sprite's native size, because the star sprites differ.
            Star.MakePixelPerfect();
        }

        /// <summary>
        /// 获（未获）得金币
        /// </summary>
        public void SetGetGold(bool isGet)
        {
            // The label and icon are always shown or hidden together.
            AwardLabel.gameObject.SetActive(isGet);
            RewardIcon.gameObject.SetActive(isGet);
        }


        /// <summary>
        /// 设置标签
        /// </summary>
        /// <param name="describe"></param>
        public void SetDescribeLabel(string describe)
        {
            DescribeLabel.text = describe;
        }

        public void SetNum(int awardNum)
        {
            AwardLabel.text = awardNum.ToString();
        }

        /// <summary>
        /// 设置钻石或者金币
        /// </summary>
        /// <param name="isDiamond">true为钻石 false为金币</param>
        public void SetRewardType(bool isDiamond)
        {
            if (isDiamond)
            {
                RewardIcon.spriteName = "Diamond";
            }else
            {
                RewardIcon.spriteName = "ResultSmallGold";
            }
        }
    }
}
