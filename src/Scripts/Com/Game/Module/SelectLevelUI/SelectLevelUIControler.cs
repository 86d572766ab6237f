/*
 * Controls the level-select panel: it loads the panel, owns the SelectLevelUILG that holds the
 * selection and paging state read by SelectLevelList, and frees the panel after it closes. Closing
 * by either path subscribes RelaseResource to the view's animation-complete event, which destroys
 * the view and then unloads the panel and slot prefabs. SelectLevelUILG also records a level
 * result: the pass flag, the stars, the star rewards and the unlock of the next level.
 */
using System;
using Scripts.Com.Game;
using Com.Game.StaticVo;
using UnityEngine;
using Scripts.Com.Game.Module.NewbieUI;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module.MainUI;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module.SelectChapterUI;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.Module.LoadingUI;
using UIComman;
using Scripts.Com.Game.Module.SystemDialogUI;
using SaveDataTools;
using Scripts.Com.Game.Utils;
using Scripts.Com.Game.Module.Target;
using Scripts.Com.Game.Module.GameCenter;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.Module.PackUI;

namespace Scripts.Com.Game.Module.SelectLevelUI
{
	public class SelectLevelUIControler:BaseControler<SelectLevelUIView>
	{
	    /// <summary>
	    /// Counted from 1; readers index chapter arrays with currentSelectedChapter - 1.
	    /// </summary>
	    public static  int currentSelectedChapter;//当前显示出来的正在选择的章节

        private const string URL = "UIPrefabs/SelectLevelUI/SelectLevelUIPanel";
		public SelectLevelUILG selectLevelUIData;

		public SelectLevelUIControler():base()
		{
	        selectLevelUIData = new SelectLevelUILG();
		}



        public int selectIndex
        {
            get
            {
                return selectLevelUIData.selectIndex;
            }
            set
            {
                selectLevelUIData.selectIndex = value;
            }
        }
		public StaticCardVo curentSelectedCard 
		{ 
			get
			{
                return MeVo.instance.curCardVo;
			}
		}

		public void AddRank(bool isGetStar1, bool isGetStar2, bool isGetStar3)
		{
			this.selectLevelUIData.AddRank(isGetStar1, isGetStar2, isGetStar3);
		}

        /// <summary>
        /// Entry at selectIndex in the full chapter array, not in the filtered list shown by
        /// SelectLevelList.
        /// </summary>
        public LevelData selectLevelData
        {
            get
            {
                return selectLevelUIData.levelDataArray[selectIndex];
            }
        }


		/// <summary>
		/// Hides with the immediate animation; resources are freed only once that animation
		/// completes.
		/// </summary>
		public void CloseViewImmediately()
		{
			baseView.HideImmediately();
			baseView.onAnimationComplete += RelaseResource;
			this.enabled = false;
		}

		protected override void LoadView()
		{
			LoadUrl(URL);
            // Registers CloseCallBack with priority 2 in PriorityCalculater.
            PriorityCalculater.instance.AddPriorityData(2, CloseCallBack, this);
		}

        /// <summary>
        /// Acts as a press of the common return button. A temporary GameObject named ReturnButton
        /// is passed through SendMessage, the chapter panel is set as the one to open, and the
        /// object is then destroyed.
        /// </summary>
        public void CloseCallBack(object ob)
        {
            GameObject gameObject = new GameObject("ReturnButton");
            AppFacde.instance.GetControler<CommanUIControler>().baseView.gameObject.SendMessage("CommanButtonOnClick", gameObject);
            AppFacde.instance.GetControler<CommanUIControler>().OnSetOpenPanel(AppFacde.instance.GetControler<SelectChapterUIControler>());
            UnityEngine.Object.Destroy(gameObject);
        }

		public override void CloseView()
		{
			base.CloseView();
			baseView.onAnimationComplete += RelaseResource;
        }

		public void OnLoadingClose()
		{
			if (baseView != null && baseView.active)
			{
				baseView.OnSelectLevelShow();
			}
		}

		/// <summary>
		/// Unsubscribes first so the handler cannot run again for a later view. It then destroys
		/// the view and defers unloading the prefabs through TimeMgr with zero delay.
		/// </summary>
		private void RelaseResource()
		{
			baseView.onAnimationComplete -= RelaseResource;
			UnityEngine.Object.Destroy(baseView.gameObject);
			baseView = null;
            TimeMgr.instance.InvokeFunction(UIInvokeType.Initialize, 0, 0, Relase);
		}

        private void Relase()
        {
            ResMgr.instance.UnloadObject(URL);
            ResMgr.instance.UnloadObject("UIPrefabs/SelectLevelUI/LevelItem");
        }

	}

    public class SelectLevelUILG
    {
        private LevelData[] _levelDataArray;
        /// <summary>
        /// Re-reads the current chapter's levels from saved chapter data on every get.
        /// </summary>
        public LevelData[] levelDataArray 
        { 
            get
            {
                _levelDataArray = GameData.GetDataMessage<ChapterMessageData, ChapterDataHandle>().chapterDataArray[SelectLevelUIControler.currentSelectedChapter - 1].levelDataArray;
               return _levelDataArray;
            }
        set
        {
            _levelDataArray = value;
        }
     }
        /// <summary>
        /// Index into the full chapter array; moveIndex and selectPage are the swiped and shown
        /// spreads of SelectLevelList.
        /// </summary>
        public int selectIndex;
        public int moveIndex;
        public int selectPage;

        public SelectLevelUILG()
        {
        }

        /// <summary>
        /// Records a finished level at selectIndex. The first-pass animation is marked only on the
        /// first pass, and each star earned now but not held before is rewarded. The perfect-pass
        /// reward is given only when all three stars come in one run and were not all held before.
        /// E.g. holding star 0 and earning stars 0 and 1 pays award[1] only and leaves stars 0 and
        /// 1 held.
        /// </summary>
        public void AddRank(bool isGetStar1, bool isGetStar2, bool isGetStar3)
        {
            if (!levelDataArray[selectIndex].isPass)
            {
                levelDataArray[selectIndex].firstPassAnimation = true;
            }

            levelDataArray[selectIndex].isPass = true; 

            // starAward holds three ';'-separated entries, one per star, each in the "type|amount"
            // form read by GiveAward.
            string[] award = MeVo.instance.curCardVo.starAward.Split(';');

            if (isGetStar1 && !levelDataArray[selectIndex].star0)
            {
                TargetMgr.instance.Excute(TargetConditionType.StarNum, null, null, 1);
                
                GiveAward(award[0]);
            }
            if (isGetStar2 && !levelDataArray[selectIndex].star1)
            {
                TargetMgr.instance.Excute(TargetConditionType.StarNum, null, null, 1);
                GiveAward(award[1]);
            }
            if (isGetStar3 && !levelDataArray[selectIndex].star2)
            {
                TargetMgr.instance.Excute(TargetConditionType.StarNum, null, null, 1);
                GiveAward(award[2]);
            }

            if (!(levelDataArray[selectIndex].star0 && levelDataArray[selectIndex].star1 && levelDataArray[selectIndex].star2))
            {
                if (isGetStar1 && isGetStar2 && isGetStar3)
                {
                    TargetMgr.instance.Excute(TargetConditionType.PerfectPassNum, null, null, 1);
                    AppFacde.instance.GetControler<PackUIControler>().packProxy.AddPiece(MeVo.instance.curCardVo.pieceId);
                }
            }
            // Star flags merge with OR after the rewards, so a worse run never clears a star.
            GameData.Save<MeVoDataHandle>();
            levelDataArray[selectIndex].star0 = levelDataArray[selectIndex].star0 || isGetStar1;
            levelDataArray[selectIndex].star1 = levelDataArray[selectIndex].star1 || isGetStar2;
            levelDataArray[selectIndex].star2 = levelDataArray[selectIndex].star2 || isGetStar3;
            // Unlocks the next level unless it is type 1; type 1 levels are unlocked from
            // LevelOnClick.
            if (selectIndex < levelDataArray.Length - 1 && levelDataArray[selectIndex + 1].staticCardVo.type !=1)
            {
                levelDataArray[selectIndex + 1].isLock = false;
            }
        }


        /// <summary>
        /// Same prerequisite rule as SelectLevelList.CheckOpenCondition, applied to the current
        /// card.
        /// </summary>
        private bool CheckOpenCondition()
        {
            string hideOpen = MeVo.instance.curCardVo.hideOpen;
            if (string.IsNullOrEmpty(MeVo.instance.curCardVo.hideOpen))
            {
                return true;
            }
            string[] openConditions = hideOpen.Split(',');
            int length = openConditions.Length;
            ChapterDataHandle chapterData = GameData.GetDataHandle<ChapterDataHandle>();
            LevelData ld;
            for (int i = 0; i < length; i++)
            {
                ld = chapterData.GetLevelData(openConditions[i]);
                if (ld == null || ld.isPass == false)
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Type "1" adds to money and any other type adds to gold; e.g. "1|50" gives 50 money.
        /// </summary>
        private void GiveAward(string award)
        {
            string[] temp = award.Split('|');
            if (temp[0] == "1")
            {
                MeVo.instance.money += int.Parse(temp[1]);
            }
            else
            {
                MeVo.instance.gold += int.Parse(temp[1]);
            }
        }
        
    }
}
