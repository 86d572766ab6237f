/*
 * Unlocks a chapter or a single level, paid for either with diamonds or gold or with a number of
 * Facebook invites. OpenChpater or OpenLevel records the target and parses its condition string
 * through SetVale into the currency type and the two costs. OnClick then charges the chosen way,
 * unlocks whichever target is set, saves, and refreshes the common, chapter and level views. The
 * SetActive override clears both targets whenever the dialog hides, so a later opening cannot
 * unlock an earlier target.
 */
using System;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module.SelectChapterUI;
using Scripts.Com.Game.Module.SelectLevelUI;
using Scripts.Com.Game.Vo;
using UnityEngine;

namespace Scripts.Com.Game.Module.SystemDialogUI
{
    public class UnLockChapter : UIParent
    {
        UILabel DiamondLabel;
        UILabel InviteLabel;
        GameObject DiamondOpen;
        GameObject Invite;
        UILabel DiamondCostLabel;
        UISprite DiamondCostBackground;
        /// <summary>
        /// costNum[0] holds the currency price and costNum[1] the invite count; SetVale fills both.
        /// </summary>
        int[] costNum;
        /// <summary>
        /// Currency kind for costNum[0]: 1 is paid from money and shows the diamond sprite, while
        /// other values are paid from gold.
        /// </summary>
        int type;
        GameObject Background;
        ChapterData currentChapter;
        LevelData levelData;
        public UnLockChapter(Transform parent)
            : base(parent)
        {
            DiamondLabel = parent.FindChild("DiamondLabel").GetComponent<UILabel>();
            DiamondLabel.text = UIConst.CostDaimondUnLockChapter;
            InviteLabel = parent.FindChild("InviteLabel").GetComponent<UILabel>();
            DiamondOpen = parent.FindChild("DiamondOpen").gameObject;
            Invite = parent.FindChild("Invite").gameObject;
            DiamondCostLabel = parent.FindChild("DiamondCost/Label").GetComponent<UILabel>();
            DiamondCostBackground = parent.FindChild("DiamondCost/Background").GetComponent<UISprite>();
            Background = parent.FindChild("Background").gameObject;
            UIEventListener.Get(Background).onClick += OnClick;
            UIEventListener.Get(DiamondOpen).onClick += OnClick;
            UIEventListener.Get(Invite).onClick += OnClick;
            DiamondOpen.transform.FindChild("Label").GetComponent<UILabel>().text = UIConst.buy;
            Invite.transform.FindChild("Label").GetComponent<UILabel>().text = UIConst.Invite;
            costNum = new int[2];
            SetActive(false);
        }

        public void OpenChpater(ChapterData chapterData)
        {
            currentChapter = chapterData;
            // A chapter's conditions come from its first level's static card data.
            string message = currentChapter.levelDataArray[0].staticCardVo.openConditions;
            // When there are no conditions the chapter is free: it is opened, saved and the
            // chapter list refreshed without the dialog ever showing.
            if (string.IsNullOrEmpty(message))
            {
                chapterData.isOpen = true;
                SaveDataTools.GameData.Save<IO.DataSave.ChapterDataHandle>();
                AppFacde.instance.GetControler<SelectChapterUIControler>().UpdateUI();
                AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();
                SetActive(false);
                return;
            }
            // Conditions are ';'-separated and each one goes through SetVale; for example
            // "1|50;3|5" sets a price of 50 diamonds and a requirement of 5 invites.
            string[] messages = message.Split(';');
            foreach(string s in messages)
            {
                SetVale(s);
            }
            SetActive(true);
        }

        public void OpenLevel(LevelData levelData)
        {
            this.levelData = levelData;
            // Levels read their hidden open conditions instead. There is no empty check here, so
            // every entry must parse.
            string message = levelData.staticCardVo.hideOpenConditions;
            string[] messages = message.Split(';');
            foreach (string s in messages)
            {
                SetVale(s);
            }
            SetActive(true);
        }

        /// <summary>
        /// Parses one "type|number" entry. Type 3 is an invite count, stored in costNum[1] and
        /// shown on the invite label; any other type becomes the currency type, with its price in
        /// costNum[0]. When several currency entries appear, the last one wins. A non-numeric part
        /// makes int.Parse throw a FormatException, and an entry without '|' fails when reading
        /// messages[1].
        /// </summary>
        private void SetVale(string message)
        {
            string[] messages = message.Split('|');
            int conditionType = int.Parse(messages[0]);
            if (conditionType != 3)
            {
                type = conditionType;
                costNum[0] = int.Parse(messages[1]);
                DiamondCostBackground.spriteName = type == 1 ? "ResultSmallDiamond" : "ResultSmallGold";
                // The sprite is resized to its new image after the name change.
                DiamondCostBackground.MakePixelPerfect();
                DiamondCostLabel.text = costNum[0].ToString();
            }
            else
            {
                costNum[1] = int.Parse(messages[1]);
                InviteLabel.text = "[0e9a9f]" + costNum[1].ToString() + " " + UIConst.FBFriendUnLock;
            }
        }

        private void OnClick(GameObject go)
        {
            // Only Background, DiamondOpen and Invite are wired to this handler; the CancleButton
            // name comes from SystemDialogUIControler.CloseCallBack.
            if (go.name == "Background" || go.name == "CancleButton")
            {
                AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();
            }
            else if (go.name == "DiamondOpen")
            {
                // Example: type 1, costNum[0] 50 and money 120 leave money 70 and unlock the
                // target; with money 30 the diamond error dialog opens instead.
                if (type == 1)
                {
                    if (MeVo.instance.money >= costNum[0])
                    {
                        MeVo.instance.money -= costNum[0];
                        // Each target is unlocked only if it is set; the one the Open method did
                        // not set is still null from the last hide.
                        if (levelData != null)
                        {
                            levelData.isLock = false;
                        }
                        if (currentChapter != null)
                        {
                            currentChapter.isOpen = true;
                        }
                        SaveDataTools.GameData.Save<IO.DataSave.MeVoDataHandle>();
                        SaveDataTools.GameData.Save<IO.DataSave.ChapterDataHandle>();
                        AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();
                        // After paying, the common UI, chapter list and level select are refreshed
                        // to show the new balance and unlock state.
                        AppFacde.instance.GetControler<CommanUIControler>().baseView.UpdateUI();
                        AppFacde.instance.GetControler<SelectChapterUIControler>().baseView.selectChapterList.UpdateUI();
                        AppFacde.instance.GetControler<SelectLevelUIControler>().UpdateUI();
                    }
                    else
                    {
                        AppFacde.instance.GetControler<SystemDialogUIControler>().OpenTextDialog(ConsumeType.Other, UIConst.tipsTitle, UIConst.diamondError);
                    }
                }
                else
                {
                    if (MeVo.instance.gold >= costNum[0])
                    {
                        MeVo.instance.gold -= costNum[0];
                        if (levelData != null)
                        {
                            levelData.isLock = false;
                        }
                        if (currentChapter != null)
                        {
                            currentChapter.isOpen = true;
                        }
                        SaveDataTools.GameData.Save<IO.DataSave.MeVoDataHandle>();
                        SaveDataTools.GameData.Save<IO.DataSave.ChapterDataHandle>();
                        AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();
                        AppFacde.instance.GetControler<CommanUIControler>().baseView.UpdateUI();
                        AppFacde.instance.GetControler<SelectChapterUIControler>().baseView.selectChapterList.UpdateUI();
                        AppFacde.instance.GetControler<SelectLevelUIControler>().UpdateUI();
                    }
                    else
                    {
                        AppFacde.instance.GetControler<SystemDialogUIControler>().OpenTextDialog(ConsumeType.Other, UIConst.tipsTitle, UIConst.goldError);
                    }
                }
            }
            else
            {
                // Any other button is the invite button. If there are enough remaining usable
                // Facebook ids, they pay the invite cost; otherwise the friend selector opens.
                if (FaceBookPluginsManage.instace.remainUseableFBIdList.Count >= costNum[1])
                {
                    FaceBookPluginsManage.instace.UseInviteSuccess(costNum[1]);

                    if (levelData != null)
                    {
                        levelData.isLock = false;
                    }
                    if (currentChapter != null)
                    {
                        currentChapter.isOpen = true;
                    }
                    // No currency changed here, so only chapter data is saved.
                    SaveDataTools.GameData.Save<IO.DataSave.ChapterDataHandle>();
                    AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();
                    AppFacde.instance.GetControler<CommanUIControler>().baseView.UpdateUI();
                    AppFacde.instance.GetControler<SelectChapterUIControler>().baseView.selectChapterList.UpdateUI();
                    AppFacde.instance.GetControler<SelectLevelUIControler>().UpdateUI();
                }
                else
                {
                    FaceBookPluginsManage.instace.CallAppRequestAsFriendSelector();
                }
                // The panel is closed after both invite outcomes.
                AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();
            }
            // Hiding goes through the override below, which also clears levelData and
            // currentChapter.
            SetActive(false);
        }

        /// <summary>
        /// Clearing happens only on hide; showing leaves the targets set by the Open method
        /// untouched.
        /// </summary>
        public override void SetActive(bool isActive)
        {
            if (!isActive)
            {
                levelData = null;
                currentChapter = null;
            }
            base.SetActive(isActive);
        }

        private void RefleshInviteNum()
        {

        }

    }   
}
