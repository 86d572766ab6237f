/*
 * Controls the result screen. OpenResultUI and OpenFailedUI set ResultUIView's static flags before
 * OpenView, so the view reads them when shown, and report the level to GameCenterManager. The
 * success path also saves player and chapter data and records stars. Closing destroys the view and
 * unloads its prefab only after the hide animation completes with the view still hidden.
 */
using UnityEngine;
using UnityLoader.Com.Loader;
using Com.Game.StaticVo.Manager;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.IO;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module.SelectLevelUI;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module;
using Scripts.Com.Game.Module.GameCenter;
using SaveDataTools;

namespace Scripts.Com.Game.Module.ResultUI
{
    /// <summary>
    /// 结果界面控制器
    /// </summary>
    public class ResultUIControler : BaseControler<ResultUIView>
    {

        const string URL = "UIPrefabs/ResultUI/ResultUIPanel";

        //复活关卡Id
        public static string reviveId;
        //连续次数
        public static int continuousTimes;

        public ResultUIControler()
        {
            // Global value 8 is split on '|': part 0 is the revive level id and part 1 the
            // interval cost, so "a|3" gives reviveId "a" and intervalCost 3. This replaces the
            // static initializer's 2, which holds only until the first controller is built.
            string[] arr = BaseDataMgr.instance.GetGobalVo("8").value.Split('|');
            reviveId = arr[0];
            intervalCost = int.Parse(arr[1]);
        }

        //间隔支付
        public static int intervalCost = 2;

        protected override void LoadView()
		{
            LoadUrl(URL);

            // Registers CloseCallBack with PriorityCalculater at priority 1 each time the view is
            // loaded.
            PriorityCalculater.instance.AddPriorityData(1, CloseCallBack, this);
		}

        public void CloseCallBack(object ob)
        {
            // ReturnButtonOnClick is called with a temporary GameObject named "ReturnButton",
            // which is destroyed right after.
            GameObject go = new GameObject("ReturnButton");
            baseView.ReturnButtonOnClick(go);
            GameObject.Destroy(go);
        }

        /// <summary>
        /// 打开界面。
        /// </summary>
        /// <param name="isGetStar1"></param>
        /// <param name="isGetStar2"></param>
        /// <param name="isGetStar3"></param>
        public void OpenResultUI(bool isGetStar1, bool isGetStar2, bool isGetStar3)
        {
            MyInput.enableInput = true;
            //保存游戏数据
            GameData.Save<MeVoDataHandle>();

            ResultUIView.isGetStar1 = isGetStar1;
            ResultUIView.isGetStar2 = isGetStar2;
            ResultUIView.isGetStar3 = isGetStar3;
            ResultUIView.isSuccess = true;

            // OpenView comes after the static flags are set and before AddRank and the chapter
            // save.
            OpenView();

            //更新当前章节的关卡记录
            AppFacde.instance.GetControler<SelectLevelUIControler>().AddRank(isGetStar1, isGetStar2, isGetStar3);

            //保存游戏数据
            GameData.Save<ChapterDataHandle>();

            //更新UI数据。
            AppFacde.instance.GetControler<CommanUIControler>().UpdateUI();

            //过关记录
            GameCenterManager.instance.FinishLevel("level id= " + MeVo.instance.curCardVo.id + " isNight= " + MeVo.instance.isNight);
        }

		public override void CloseView ()
		{
			base.CloseView ();
            // Subscribed after the base close starts, so RelaseResource runs when the view next
            // raises onAnimationComplete.
            baseView.onAnimationComplete += RelaseResource;
		}

        void RelaseResource()
        {
            // Unsubscribes first, so each CloseView triggers at most one release.
            baseView.onAnimationComplete -= RelaseResource;
            // A view shown again before its hide animation ended is kept.
            if (baseView.currentAnimationState != BaseView.MyAnimationState.Hided)
            {
                return;
            }
            GameObject.Destroy(baseView.gameObject);
            baseView = null;
            
            // Unloading the prefab is handed to TimeMgr rather than done here; GameObject.Destroy
            // only takes effect at the end of the frame.
            TimeMgr.instance.InvokeFunction(1, 0, 0, Relase);
		}

        void Relase()
        {
            ResMgr.instance.UnloadObject(URL);
        }

        /// <summary>
        /// 打开失败界面。
        /// </summary>
        public void OpenFailedUI()
        {
            MyInput.enableInput = true;

            // Star flags are left as they were; only isSuccess changes.
            ResultUIView.isSuccess = false;

            GameCenterManager.instance.FailLevel("level id= " + MeVo.instance.curCardVo.id + "isNight= " + MeVo.instance.isNight);

            OpenView();
        }

        //场景记忆游戏失败
        public void OpenFailedView()
        {
            // Needs baseView to exist, that is, the view must be loaded and not yet released by
            // RelaseResource.
            baseView.OpenFailedView();
        }

    }
}
