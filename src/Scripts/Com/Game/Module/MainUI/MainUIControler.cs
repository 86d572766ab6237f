/*
 * Controls the in-level main UI: it loads the panel prefab, keeps prop state in a MainUIProxy, and
 * forwards most calls to MainUIView, so those calls need the view to be loaded. It also keeps a
 * running kill total for the view's counter and a list of mini-game controllers opened by id.
 * Closing destroys those mini-games and attaches OnAnimationComplete. Once the view reports the
 * Hided state, that handler destroys the panel and the prop UI and unloads their resources.
 */
using UnityEngine;
using SaveDataTools;
using UnityLoader.Com.Loader;
using System.Collections.Generic;
using Scripts.Com.Game.Module.PropUI;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module.NewbieUI;
using Com.Game.StaticVo.Manager;
using Scripts.Com.Game.Module.SelectLevelUI;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module.SystemDialogUI;
using Com.Game.StaticVo;
using UIComman;
using Scripts.Com.Game.Module.TurnOverUI;

namespace Scripts.Com.Game.Module.MainUI
{
    public class MainUIControler : BaseControler<MainUIView>
    {
        /// <summary>
        /// The same path is loaded in LoadView and unloaded in OnAnimationComplete, so both must
        /// stay in step.
        /// </summary>
        const string URL = "UIPrefabs/MainUI/MainUIPanel";
        public MainUIProxy mainUIProxy;
        /// <summary>
        /// OpenViewById adds each controller at most once. CloseView destroys and clears these
        /// controllers, and MainUIView.Hide resets and clears the same list object.
        /// </summary>
        public List<IMiniGameControler> openedList = new List<IMiniGameControler>();
        /// <summary>
        /// Running kill total for the current night. OpenView resets it to 0, OpenViewNotRestNum
        /// keeps it, and AddKillNum adds to it.
        /// </summary>
        int currentNum;

        public MainUIControler()
        {
            mainUIProxy = new MainUIProxy();
        }

        public int currentNightGetGold
        {
            get { return mainUIProxy.currentNightGetGold; }
            set { mainUIProxy.currentNightGetGold = value; }
        }

        /// <summary>
        /// The proxy value is updated first. The prop list is then redrawn with the old and new
        /// index, but only if the view exists; otherwise only the proxy changes. ClearData puts it
        /// back to its start value of -1.
        /// </summary>
        public int selectIndex
        {
            get { return mainUIProxy.selectIndex; }
            set
            {
                int oldIndex = mainUIProxy.selectIndex;
                mainUIProxy.selectIndex = value;
                if (baseView != null)
                {
                    baseView.propList.RefleshSelect(oldIndex, value);
                }
            }
        }

        /// <summary>
        /// Reads straight from the view, so baseView must not be null here.
        /// </summary>
        public StaticPropVo currentSelected
        {
            get { return baseView.propList.curentSelect; }
        }


        protected override void LoadView()
        {
            LoadUrl(URL);
            PriorityCalculater.instance.AddPriorityData(CloseViewPriority.MainUIView, CloseCallBack, this);
			Debug.Log ("load main ");
        }

        /// <summary>
        /// Shows 0 on the counter and resets the total, so each fresh open starts counting from
        /// zero.
        /// </summary>
        public override void OpenView()
        {
            base.OpenView();
			baseView.AddKillNum (0);
			currentNum = 0;
        }

		/// <summary>
		/// Reopens the view and redisplays the kept total instead of resetting it.
		/// </summary>
		public void OpenViewNotRestNum ()
		{
			base.OpenView ();
			baseView.AddKillNum (currentNum);
		}

        /// <summary>
        /// A throwaway GameObject named exactly "ReturnButton" makes MainUIView.OnClick take its
        /// return-button path, as if the player pressed it. The object is destroyed straight after.
        /// </summary>
        public void CloseCallBack(object ob)
        {
            GameObject go = new GameObject("ReturnButton");
            baseView.OnClick(go);
            UnityEngine.Object.Destroy(go);
        }


		public void StartGetGoldAniamtion (Vector3 startPosition, int goldNum)
		{
			baseView.StartGetGoldAniamtion (startPosition, goldNum);
		}

        /// <summary>
        /// An id with no prop record is ignored silently.
        /// </summary>
        public void AddProp(string id)
        {
            StaticPropVo staticProp = BaseDataMgr.instance.GetPropVo(id);
            if (staticProp == null)
            {
                return;
            }
            AddProp(staticProp);
        }

        public PropData FindPropById(string id)
        {
            return mainUIProxy.FindPropById(id);
        }

        public void SetReturnSprite(bool isInTwoCamera)
        {
            baseView.SetReturnSprite(isInTwoCamera);
        }

        public void AddProp(StaticPropVo staticPropVo)
        {
            // A star prop picked up in daytime never enters the prop list; it sets star3 and
            // lights star 3 instead. Any other prop goes into the view's list when the view is
            // loaded, or directly into the proxy's list otherwise. Daytime props are also shown
            // through PropUIControler.
            if(!MeVo.instance.isNight&&staticPropVo.isStar)
            {
                MeVo.instance.star3 = true;
                AppFacde.instance.GetControler<MainUIControler>().LightUpStar(3);
                return;
            }
            PropData propData = new PropData(staticPropVo);
            if (baseView != null)
            {
                baseView.propList.AddProp(propData);
            }
            else
            {
                mainUIProxy.propDataList.Add(propData);
            }
     
            if (!MeVo.instance.isNight)
            {
                AppFacde.instance.GetControler<PropUIControler>().ShowProp(propData);
            }
        }

        public void LightUpStar(int star)
        {
            baseView.LightUpStar(star); 
        }

        public void OpenViewById(string viewID)
        {
            // The view record's viewName picks the controller. The cast throws
            // InvalidCastException if that controller does not implement IMiniGameControler.
            var staticVo = BaseDataMgr.instance.GetViewVo(viewID);
            ViewData viewData = new ViewData(staticVo);
            IMiniGameControler controler = (IMiniGameControler)AppFacde.instance.GetControler(viewData.viewName);
            controler.OpenView(viewData);
            if (!openedList.Contains(controler))
            {
                openedList.Add(controler);
            }
        }

        /// <summary>
        /// 进入关卡
        /// </summary>
        public static void EnterLevel()
        {
            // Subtracts the selected card's powerCost from power with no lower bound, refreshes
            // the common UI, then saves MeVo data.
            MeVo.instance.power-= AppFacde.instance.GetControler<SelectLevelUIControler>().selectLevelData.staticCardVo.powerCost;
            AppFacde.instance.GetControler<CommanUIControler>().UpdateUI();
            GameData.Save<MeVoDataHandle>();
        }


        public void UseItem()
        {
            // Returns without effect when no view is loaded, unlike RemoveItem, ShowByCondition
            // and OpenHelp, which use baseView directly.
            if (baseView == null)
            {
                return;
            }

            baseView.propList.UseItem();
        }

        public void RemoveItem()
        {
            baseView.propList.RemoveItem();
        }

        public void ShowByCondition()
        {
            baseView.ShowByCondition();
        }

        public void OpenHelp()
        {
            baseView.OpenHelp();
        }

		/// <summary>
		/// num is a delta and the view receives the new total: with a total of 4, AddKillNum(2)
		/// shows 6.
		/// </summary>
		public void AddKillNum (int num)
		{
			currentNum += num;
			baseView.AddKillNum (currentNum);
		}

        public override void CloseView()
        {
            // The count is taken before the loop, and the list is cleared only after every
            // controller has had DestroyView.
            int closeCount = openedList.Count;
            for (int i = 0; i < closeCount; i++)
            {
                openedList[i].DestroyView();
            }
            openedList.Clear();
            // The handler is attached before base.CloseView and is removed again as soon as it
            // fires.
            baseView.onAnimationComplete += OnAnimationComplete;
            AppFacde.instance.GetControler<CommanUIControler>().UpdateUI();
            base.CloseView();

        }

        void OnAnimationComplete()
        {
            // Unsubscribing first means one CloseView produces one run of this handler. If the
            // state is not Hided, nothing is torn down for that close.
            baseView.onAnimationComplete-= OnAnimationComplete;
            if (baseView.currentAnimationState == BaseView.MyAnimationState.Hided)
            {
                if (AppFacde.instance.GetControler<PropUIControler>().baseView != null)
                {
                    GameObject.Destroy(AppFacde.instance.GetControler<PropUIControler>().baseView.gameObject);
                    ResMgr.instance.UnloadObject("UIPrefabs/PropUI/PropUIPanel");
                    AppFacde.instance.GetControler<PropUIControler>().baseView = null;
                }
                // Clears the view's references to loaded assets before the view is destroyed and
                // the unload calls below run.
                baseView.propList.prefabs = null;
                baseView.starEffect = null;
                GameObject.Destroy(baseView.gameObject);
                baseView = null;
                ResMgr.instance.UnloadObject(URL);
                ResMgr.instance.UnloadObject("UIPrefabs/MainUI/PropItem");
                ResMgr.instance.UnloadObject("Particles/Boom/Boom");
                // Resources.UnloadUnusedAssets is deferred through TimeMgr rather than called
                // here.
                TimeMgr.instance.InvokeFunction(1, 0, 0, RelaseResource);
                AppFacde.instance.GetControler<NewbieUIControler>().RelaseResource();
                AppFacde.instance.GetControler<NewbieUIControler>().CloseView();
            }

        }


        /// <summary>
        /// Resets only the proxy; MainUIView.ClearData clears the view's prop list and stars.
        /// </summary>
        public void ClearData()
        {
            mainUIProxy.selectIndex = -1;
            mainUIProxy.propDataList.Clear();
        }

        void RelaseResource()
        {
            Resources.UnloadUnusedAssets();
        }

    }
}
