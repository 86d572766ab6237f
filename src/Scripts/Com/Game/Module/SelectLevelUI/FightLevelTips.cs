/*
 * Runs the one-time reveal of secret level markers when level selection opens. OnSelectLevelShow
 * either shows a help dialog first or goes straight to PlayAndSave. PlayAndSave starts a
 * TransformAniamtion on the SecretLevel object of each level on the current page whose
 * firstPassAnimation flag is set, clears that flag in every chapter and saves. Update must be
 * called every frame to advance the animations and drop stopped ones, and OnSelectLevelHide
 * discards any still running. SetSelectLevelList has to be called before the other methods, since
 * level items and data are read through it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.Com.Game.Module.SelectLevelUI
{
    /// <summary>
    /// 战役开启提示
    /// </summary>
    public class FightLevelTips
    {
        private SelectLevelList selectLevelList;
        private TransformAniamtionData[] animationDataArray;
        private List<TransformAniamtion> transformAniamtionList;
        private int animationCount;
        public FightLevelTips()
        {
            transformAniamtionList = new List<TransformAniamtion>();
        }
        private LevelItem[] levelItemArray
        {
            get
            {
                return selectLevelList.levelItemArray;
            }
        }
        private LevelData[] currentLevelDataArray
        {
            get
            {
                return selectLevelList.levelDataArray;
            }
        }
        private Game.IO.DataSave.ChapterMessageData chapterMessageData
        {
            get
            {
                return SaveDataTools.GameData.GetDataHandle<Game.IO.DataSave.ChapterDataHandle>().baseMessageData;
            }
        }
        private LevelData[] firstChapterLevelArray
        {
            get
            {
                return chapterMessageData.chapterDataArray[0].levelDataArray;
            }
        }
        public void SetSelectLevelList(SelectLevelList selectLevelList)
        {
            this.selectLevelList = selectLevelList;
        }
        /// <summary>
        /// The dialog is shown only while the first level of the first chapter still has its flag;
        /// its confirm button then triggers PlayAndSave.
        /// </summary>
        public void OnSelectLevelShow()
        {
            if (firstChapterLevelArray[0].firstPassAnimation)
            {
                AppFacde.instance.GetControler<Com.Game.Module.SystemDialogUI.SystemDialogUIControler>().OpenHelpDialog(0, Consts.UIConst.tipsTitle, Consts.UIConst.FightLevelOpenTips);
                UIEventListener.Get(AppFacde.instance.GetControler<Com.Game.Module.SystemDialogUI.SystemDialogUIControler>().baseView.helpDialog.ConfirmButton).onClick += ConfirmButtonOnClick;
            }
            else
            {
                PlayAndSave();
            }
        }
        private void ConfirmButtonOnClick(GameObject go)
        {
            PlayAndSave();
            // The handler removes itself so later uses of the shared dialog button do not replay
            // the reveal.
            UIEventListener.Get(AppFacde.instance.GetControler<Com.Game.Module.SystemDialogUI.SystemDialogUIControler>().baseView.helpDialog.ConfirmButton).onClick -= ConfirmButtonOnClick;
        }
        /// <summary>
        /// Animations start before the flags are cleared because FindPlayAnimationItem selects
        /// targets by those flags. Saving persists the cleared flags so neither the reveal nor the
        /// dialog repeats.
        /// </summary>
        private void PlayAndSave()
        {
            PlayAnimation();
            ClearAllFirstPassTag();
            SaveDataTools.GameData.Save<Game.IO.DataSave.ChapterDataHandle>();
        }

        private void PlayAnimation()
        {
            var targetArry = FindPlayAnimationItem();
            var targetCount = targetArry.Count;
            TransformAniamtion tempAnimation;
            for (int i = 0; i < targetCount; i++)
            {
                // Each target gets its own animation object, and all of them share the same
                // keyframe array.
                tempAnimation = new TransformAniamtion(targetArry[i].SecretLevel.transform, GetAnimationData());
                tempAnimation.Play();
                tempAnimation.onComplete += OnAnimationComplete;
                transformAniamtionList.Add(tempAnimation);
            }
        }
        /// <summary>
        /// 找到需要更新动画的关卡
        /// </summary>
        private List<LevelItem> FindPlayAnimationItem()
        {
            // Levels on the page shown are indices selectPage * colNum up to, but not including,
            // (selectPage + 1) * colNum, and i % colNum maps each to its slot. With colNum 6 and
            // page 2, that is 12 to 17, and level 14 uses slot 2. The length check covers a last
            // page that is not full.
            List<LevelItem> levelItemList = new List<LevelItem>();
            var selectPage = AppFacde.instance.GetControler<SelectLevelUIControler>().selectLevelUIData.selectPage;
            var colNum=selectLevelList.colNum;
            for (int i = selectPage * colNum; i < colNum * (selectPage + 1); i++)
            {
                if (i < currentLevelDataArray.Length && currentLevelDataArray[i].firstPassAnimation)
                {
                    levelItemList.Add(levelItemArray[i%colNum]);
                }
            }
            return levelItemList;
        }

        private TransformAniamtionData[] GetAnimationData()
        {
            // Built once on first use and reused by every animation.
            if (animationDataArray == null)
            {
                animationDataArray = new TransformAniamtionData[2];
                animationDataArray[0] = new TransformAniamtionData("0", string.Empty, string.Empty, "0.001,0.001,0.001");
                animationDataArray[1] = new TransformAniamtionData("1", string.Empty, string.Empty, "1,1,1");
            }
            return animationDataArray;
        }

        private void OnAnimationComplete(IAnimation completeAnimation)
        {
        }

        /// <summary>
        /// Clears the flag in all chapters, not only the one shown.
        /// </summary>
        private void ClearAllFirstPassTag()
        {
            SelectChapterUI.ChapterData[] chapterDataArray = chapterMessageData.chapterDataArray;
            int chapterCount = chapterDataArray.Length;
            LevelData[] levelDataArray;
            int levelCount = 0;

            for (int i = 0; i < chapterCount; i++)
            {
                levelDataArray = chapterDataArray[i].levelDataArray;
                levelCount = levelDataArray.Length;
                for (int j = 0; j < levelCount; j++)
                {
                    levelDataArray[j].firstPassAnimation = false;
                }
            }
        }

        /// <summary>
        /// Always takes the front entry, so each pass detaches and removes the next animation until
        /// the list is empty.
        /// </summary>
        public void OnSelectLevelHide()
        {
            animationCount = transformAniamtionList.Count;
            for (int i = 0; i < animationCount; i++)
            {
                transformAniamtionList[0].tweenTarget = null;
                transformAniamtionList.RemoveAt(0);
            }
            transformAniamtionList.Clear();
        }

        /// <summary>
        /// A stopped animation is removed in place, and both i and animationCount are decremented
        /// so the element that shifts into slot i is checked next. Running animations advance by
        /// this frame's deltaTime.
        /// </summary>
        public void Update()
        {
            animationCount = transformAniamtionList.Count;
            for (int i = 0; i < animationCount; i++)
            {
                if (transformAniamtionList[i].animState == AnimState.Stop)
                {
                    transformAniamtionList[i].tweenTarget = null;
                    transformAniamtionList.RemoveAt(i);
                    i--;
                    animationCount--;
                }
                else
                {
                    transformAniamtionList[i].Update(Time.deltaTime);
                }
            }
        }

    }
}
