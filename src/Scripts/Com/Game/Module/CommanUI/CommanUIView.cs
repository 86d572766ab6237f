/*
 * Drives the main screen's top bar. Initialize finds the child widgets, wires every button to
 * CommanButtonOnClick, and starts two TimeMgr callbacks: one polls the Facebook plugin for login,
 * and one keeps re-running AutoAddPower. AutoAddPower turns the time since the saved lastCheckTime
 * into whole stamina points, writes them into MeVo and the save data, then refreshes the labels
 * and countdown. The static selectControler records which panel is open. The click handler opens
 * the new panel before closing that one, swaps the selection highlights, and shows the return
 * button whenever the open panel is not chapter selection.
 */
using System;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Vo;
using UIComman;
using UnityEngine;

namespace Scripts.Com.Game.Module.CommanUI
{
    public class CommanUIView:BaseView
	{
        public SelectButton Setting;
		public AnimatonButtonNoLabel FaceBook;
        public SelectButton Honour;
        public SelectButton Equip;//装备按钮
        public ResourceButton Diamond;
        public ResourceButton Gold;
        public ResourceButton Power;
        public AnimatonButtonNoLabel ReturnButton;
        /// <summary>
        /// Static, so it is shared by every instance. It names the panel currently open under the
        /// bar: Initialize sets it to chapter selection, and OnSetOpenPanel and the click handler
        /// replace it.
        /// </summary>
        public static IBaseControler selectControler;
        /// <summary>
        /// Animation asset that HideImmediately plays in place of hideTextAsset.
        /// </summary>
        public TextAsset hideImmediately;
        /// <summary>
        /// Animation asset played only on the first Show; later Shows use showTextAsset.
        /// </summary>
        public TextAsset firstText;
        public UISprite RoleBackground;
        /// <summary>
        /// Read by Show to pick the first-time animation; Show clears it after the first call, and
        /// Initialize sets it back to true.
        /// </summary>
        public bool isFirst = true;
        UILabel HonourLabel;
        UILabel timeLabel;
        /// <summary>
        /// Handle for the login-polling callback, kept so CheckFBLogin can remove and dispose it
        /// once login is seen.
        /// </summary>
        TimerEvent fbTimerEvent;
        /// <summary>
        /// Counts AutoAddPower runs made while stamina is full, so the save there happens only on
        /// every 60th run.
        /// </summary>
        int addCount = 0;

        public CommanUIView() 
        {
      
        }
        /// <summary>
        /// Order matters here: the buttons must exist before their parents get listeners.
        /// selectControler must point at chapter selection before any click arrives, and timeLabel
        /// must be found before AutoAddPower writes the countdown.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Setting = new SelectButton(transform.FindChild("AnchorTopRight/Offset/Buttons/Setting"), "Setting");
            FaceBook = new AnimatonButtonNoLabel(transform.FindChild("AnchorTopRight/Offset/Buttons/FaceBook"));
            Honour = new SelectButton(transform.FindChild("AnchorTopRight/Offset/Buttons/Honour"), "Honour");
            Diamond = new ResourceButton(transform.FindChild("AnchorTopLeft/Offset/Buttons/Diamond"));
            Gold = new ResourceButton(transform.FindChild("AnchorTopLeft/Offset/Buttons/Gold"));
            Power = new ResourceButton(transform.FindChild("AnchorTopLeft/Offset/Buttons/Power"));
            ReturnButton = new AnimatonButtonNoLabel(transform.FindChild("AnchorTopRight/Offset/Buttons/ReturnButton"));
            RoleBackground = transform.FindChild("AnchorCenterBM/Offset/RoleBackground").GetComponent<UISprite>();
            HonourLabel = Honour.parent.transform.FindChild("Animation/Label").GetComponent<UILabel>();
            timeLabel = Power.parent.transform.FindChild("TimeLabel").GetComponent<UILabel>();
            Equip = new SelectButton(transform.FindChild("AnchorTopRight/Offset/Buttons/Equip"), "Weapon");//实例化按钮对象
            // All eight buttons share one handler, which tells them apart by GameObject name.
            UIEventListener.Get(Equip.parent).onClick += CommanButtonOnClick;
            UIEventListener.Get(Setting.parent).onClick += CommanButtonOnClick;
            UIEventListener.Get(FaceBook.parent).onClick += CommanButtonOnClick;
			UIEventListener.Get(Honour.parent).onClick += CommanButtonOnClick;
            UIEventListener.Get(Diamond.Button.parent).onClick += CommanButtonOnClick;
            UIEventListener.Get(Gold.Button.parent).onClick += CommanButtonOnClick;
            UIEventListener.Get(Power.Button.parent).onClick += CommanButtonOnClick;
            UIEventListener.Get(ReturnButton.parent).onClick += CommanButtonOnClick;
            // The bar starts on chapter selection, where the return button is hidden.
            ReturnButton.SetActive(false);
            selectControler = AppFacde.instance.GetControler<SelectChapterUI.SelectChapterUIControler>();
            UpdateUI();
            isFirst = true;
            // Runs the first stamina check at once; the method then schedules its own next run.
            AutoAddPower();
            SettingUI.SettingUIView.SetVolume();
            // Keeps the handle so the poll can be cancelled after login succeeds.
            fbTimerEvent = TimeMgr.instance.InvokeFunction(50, 0, 1000, CheckFBLogin);
        }
        /// <summary>
        /// Does nothing until the plugin reports a login. It then reports success once, unregisters
        /// the timer, disposes it and nulls the field, so the poll stops.
        /// </summary>
        void CheckFBLogin()
        {
            if (FaceBookPluginsManage.instace.isLogIn) 
            {
                OnFBLogInSuccess();
          TimeMgr.instance.Remove(fbTimerEvent);
          fbTimerEvent.Dispose();
          fbTimerEvent = null;
            }
        }
        void OnFBLogInSuccess()
        {
            Debug.Log("fb  login success !");
        }
        /// <summary>
        /// 自动添加体力
        /// </summary>
        void AutoAddPower()
        {
            // Elapsed time is measured in whole seconds between now and the saved lastCheckTime
            // ticks.
            DateTime now = DateTime.Now;
            long ticks = now.Ticks;
            long seconds = TimeMgr.TicksToSecond(ticks);
            long lastSeonds =
                TimeMgr.TicksToSecond(
                    SaveDataTools.GameData.GetDataHandle<MeVoDataHandle>().baseMessageData.lastCheckTime);
            // Integer division keeps only complete intervals. For example, with a 300 s interval
            // and 700 s elapsed, powerAdd is 2.
            int powerAdd = (int)((seconds - lastSeonds) / UIConst.powerRecoverInterval);
            // At or above the cap nothing is added, but lastCheckTime is moved to now. Time spent
            // full therefore never turns into stamina, and the countdown starts fresh once stamina
            // drops below the cap.
            if (MeVo.instance.power >= UIConst.maxPower)
            {
                SaveDataTools.GameData.GetDataHandle<MeVoDataHandle>().baseMessageData.lastCheckTime = ticks;
                // Post-increment means the save happens on the first full-power run and then on
                // every 60th one after it.
                if (addCount++ % 60 == 0)
                {
                    SaveDataTools.GameData.Save<MeVoDataHandle>();
                }
            }
            else if (powerAdd > 0)
            {
                // Reaching the cap clamps stamina to maxPower and resets the clock to now, so the
                // extra elapsed time is dropped.
                if (MeVo.instance.power + powerAdd >= UIConst.maxPower)
                {
                    MeVo.instance.power = UIConst.maxPower;
                    SaveDataTools.GameData.GetDataHandle<MeVoDataHandle>().baseMessageData.lastCheckTime = ticks;
                }
                else
                {
                    MeVo.instance.power = MeVo.instance.power + powerAdd;
                    // Only the whole intervals are credited, so the partial interval carries over.
                    // In the 700 s example, the clock moves forward 600 s and the remaining 100 s
                    // counts toward the next point.
                    SaveDataTools.GameData.GetDataHandle<MeVoDataHandle>().baseMessageData.lastCheckTime += powerAdd * TimeMgr.SecondToTicks(UIConst.powerRecoverInterval);
                }
                // The labels are refreshed and the data is saved only when stamina actually
                // changed.
                UpdateUI();
                SaveDataTools.GameData.Save<MeVoDataHandle>();
            }

            // The stamina label sits at x 90 when stamina is full and the countdown label is
            // empty, and at x 66 otherwise.
            if (MeVo.instance.power >= UIConst.maxPower)
            {
                Power.Label.transform.localPosition = new Vector3(90, -26, 0);
            }
            else
            {
                Power.Label.transform.localPosition = new Vector3(66, -26, 0);
            }
            UpdatPowerTime();
            // Each run registers the next run through TimeMgr, which makes the check repeat.
            TimeMgr.instance.InvokeFunction(1,1000,1000,AutoAddPower);

        }
        /// <summary>
        /// 更新恢复体力时间
        /// </summary>
        void UpdatPowerTime()
        {
            if (MeVo.instance.power >= UIConst.maxPower)
            {
                timeLabel.text = string.Empty;
                return;
            }
            DateTime now = DateTime.Now;
            long ticks = now.Ticks;
            long seconds = TimeMgr.TicksToSecond(ticks);
            long lastSeonds =
                TimeMgr.TicksToSecond(
                    SaveDataTools.GameData.GetDataHandle<MeVoDataHandle>().baseMessageData.lastCheckTime);
            timeLabel.text = TimeMgr.SencondToStandard((int)(UIConst.powerRecoverInterval - seconds + lastSeonds));
        }

         /// <summary>
         /// Sets the hide animation to hideTextAsset before the base class hides the view.
         /// </summary>
         public override void Hide()
        {
            hideTransformAniamtion = new TransformAniamtion(hideTextAsset, transform);
            base.Hide();
        }
        /// <summary>
        /// Same as Hide, but it plays the hideImmediately asset instead.
        /// </summary>
        public void HideImmediately()
        {
            hideTransformAniamtion = new TransformAniamtion(hideImmediately, transform);
            base.Hide();
        }
        /// <summary>
        /// Copies stamina, diamonds and gold from MeVo into the labels. The honour badge shows the
        /// count of available honour items with its icon, and both are cleared when that count is
        /// zero or less.
        /// </summary>
        public override void UpdateUI()
        {
            Power.Label.text = MeVo.instance.power.ToString();
            Diamond.Label.text = MeVo.instance.money.ToString();
            Gold.Label.text = MeVo.instance.gold.ToString();
            int avaNum = SaveDataTools.GameData.GetDataHandle<HonourDataHandle>().GetAvailAbleNum();
            if (avaNum > 0)
            {
                HonourLabel.text = avaNum.ToString();
                HonourLabel.transform.parent.FindChild("Icon").gameObject.SetActive(true);
            }
            else
            {
                HonourLabel.text = string.Empty;
                HonourLabel.transform.parent.FindChild("Icon").gameObject.SetActive(false);
            }
            
        }
        /// <summary>
        /// Records the panel that was opened elsewhere. When that panel is not chapter selection,
        /// it swaps the Facebook button for the return button, and back when it is.
        /// </summary>
        public void OnSetOpenPanel(IBaseControler baseControler)
        {
            if (selectControler != baseControler)
            {
                selectControler = baseControler;
            }
            if (selectControler != AppFacde.instance.GetControler<SelectChapterUI.SelectChapterUIControler>())
            {
                FaceBook.SetActive(false);
                ReturnButton.SetActive(true);
            }
            else
            {
                FaceBook.SetActive(true);
                ReturnButton.SetActive(false);
            }
        }

        public override void Show()
        {
            // The first Show plays firstText forward. Every later Show plays showTextAsset
            // reversed at half speed, and calls Reversed only when hasReversed is not already set,
            // so the direction is not flipped twice.
            if (isFirst)
            {
                showTransformAniamtion = new TransformAniamtion(firstText, transform);
                showTransformAniamtion.onComplete = OnJsonAnimationComplete;
                showTransformAniamtion.Play();
                isFirst = false;
            }
            else
            {
                showTransformAniamtion = new TransformAniamtion(showTextAsset, transform);
                showTransformAniamtion.onComplete = OnJsonAnimationComplete;
                showTransformAniamtion.Play();
                if (!showTransformAniamtion.hasReversed)
                {
                    showTransformAniamtion.Reversed();
                }
                showTransformAniamtion.speed = 0.5f;
            }
            base.Show();
        }

        /// <summary>
        /// Each panel case follows the same order. It skips the case if that panel is already
        /// selected, opens the new panel first, then closes the previous one, records the new one,
        /// and updates the Setting, Honour and Equip highlights.
        /// </summary>
        void CommanButtonOnClick(GameObject go)
        {
            // Clicks are ignored while the bar is running its hide animation or has no animation
            // state.
            if (currentAnimationState == MyAnimationState.OnHideAnimation || currentAnimationState == MyAnimationState.None)
            {
                return;
            }
            SoundsMgr.instance.ClickPlay();
            // A click may land on an inner child named "Button". Moving to its parent makes
            // go.name match the container names used in the switch below.
            if (go.name == "Button")
            {
                go = go.transform.parent.gameObject;
            }
            switch (go.name)
            {
                case "Setting":
                    if (selectControler != AppFacde.instance.GetControler<SettingUI.SettingUIControler>())
                    {
                        AppFacde.instance.GetControler<SettingUI.SettingUIControler>().OpenView();
                        if (selectControler != null)
                        {
                            selectControler.CloseView();
                        }
                        selectControler = AppFacde.instance.GetControler<SettingUI.SettingUIControler>();
                        Setting.OnSelect();
                        Honour.OnLeave();
                        Equip.OnLeave();
                    }
                    break;
                case "FaceBook":
                    // If the SDK already reports a login, the Facebook dialog opens. Otherwise
                    // login is requested, with OnFBLogInSuccess as the callback.
                    if (FB.IsLoggedIn)
                    {
                        AppFacde.instance.GetControler<SystemDialogUI.SystemDialogUIControler>().OpenFBDialog();
                    }
                    else 
                    {
                        FaceBookPluginsManage.instace.CallFBLogin(OnFBLogInSuccess);
                    }
                    break;
                case "Equip":
                    if (selectControler != AppFacde.instance.GetControler<PackUI.PackUIControler>())
                    {
                        AppFacde.instance.GetControler<PackUI.PackUIControler>().OpenView();
                        if (selectControler != null)
                        {
                            selectControler.CloseView();
                        }
                        selectControler = AppFacde.instance.GetControler<PackUI.PackUIControler>();
                        Setting.OnLeave();
                        Honour.OnLeave();
                        Equip.OnSelect();
                    }
                    break;
                case "Honour":
                    if (selectControler != AppFacde.instance.GetControler<HonourUI.HonourUIControler>())
                    {
                        AppFacde.instance.GetControler<HonourUI.HonourUIControler>().OpenView();
                        if (selectControler != null)
                        {
                            selectControler.CloseView();
                        }
                        selectControler = AppFacde.instance.GetControler<HonourUI.HonourUIControler>();
                        Setting.OnLeave();
                        Honour.OnSelect();
                        Equip.OnLeave();
                    }
                    break;
                case "Diamond":
                    if (selectControler != AppFacde.instance.GetControler<DiamondUI.DiamondUIControler>())
                    {
                        AppFacde.instance.GetControler<DiamondUI.DiamondUIControler>().OpenView();
                        if (selectControler != null)
                        {
                            // In the Diamond, Gold and Power cases, chapter selection (recognised
                            // by its view name) is hidden through its view's HideImmediately
                            // rather than CloseView. Any other panel is closed normally.
                            if (selectControler.GetBaseView().name == "SelectChapterUIPanel")
                            {
                                (selectControler as SelectChapterUI.SelectChapterUIControler).baseView.HideImmediately();
                            }
                            else
                            {
                                selectControler.CloseView();
                            }
                        }
                        selectControler = AppFacde.instance.GetControler<DiamondUI.DiamondUIControler>();
                        Setting.OnLeave();
                        Honour.OnLeave();
                        Equip.OnLeave();
                    }
                    break;
                case "Gold":
                    if (selectControler != AppFacde.instance.GetControler<GoldUI.GoldUIControler>())
                    {
                        AppFacde.instance.GetControler<GoldUI.GoldUIControler>().OpenView();
                        if (selectControler != null)
                        {
                            if (selectControler.GetBaseView().name == "SelectChapterUIPanel")
                            {
                                (selectControler as SelectChapterUI.SelectChapterUIControler).baseView.HideImmediately();
                            }
                                else
                            {
                                selectControler.CloseView();
                            }
                        }
                        selectControler = AppFacde.instance.GetControler<GoldUI.GoldUIControler>();
                        Setting.OnLeave();
                        Honour.OnLeave();
                        Equip.OnLeave();
                    }
                    break;
                case "Power":
                    if (selectControler != AppFacde.instance.GetControler<PowerUI.PowerUIControler>())
                    {
                        AppFacde.instance.GetControler<PowerUI.PowerUIControler>().OpenView();
                        if (selectControler != null)
                        {
                            if (selectControler.GetBaseView().name == "SelectChapterUIPanel")
                            {
                                (selectControler as SelectChapterUI.SelectChapterUIControler).baseView.HideImmediately();
                            }
                             else
                            {
                                selectControler.CloseView();
                            }
                        }
                        selectControler = AppFacde.instance.GetControler<PowerUI.PowerUIControler>();
                        Setting.OnLeave();
                        Honour.OnLeave();
                        Equip.OnLeave();
                    }
                    break;
                case "ReturnButton":
                    // There is no "already selected" check in this case: the current panel is
                    // closed and chapter selection is opened, even if it was already the open
                    // panel.
                    selectControler.CloseView();
                    selectControler = AppFacde.instance.GetControler<SelectChapterUI.SelectChapterUIControler>();
                    selectControler.OpenView();
                    Setting.OnLeave();
                    Honour.OnLeave();
                    Equip.OnLeave();
                    FaceBook.SetActive(true);
                    ReturnButton.SetActive(false);
                    break;
            }
            // After any case, an open panel other than chapter selection hides the Facebook button
            // and shows the return button. This also applies when the click changed nothing.
            if (selectControler != AppFacde.instance.GetControler<SelectChapterUI.SelectChapterUIControler>())
            {
                FaceBook.SetActive(false);
                ReturnButton.SetActive(true);
            }
        }
    }
}
