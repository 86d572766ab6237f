/*
 * Controls the pack screen. Constructing it creates the PackProxy, and LoadView loads the panel
 * prefab and registers a close callback with priority 2. Closing waits for the hide animation,
 * then destroys the view and, after a TimeMgr delay, unloads the prefab. CloseCallBack leaves the
 * screen by sending the common UI a click from a temporary object named ReturnButton, then sets
 * chapter selection as the open panel.
 */
using System;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module.SelectChapterUI;

namespace Scripts.Com.Game.Module.PackUI
{
    /// <summary>
    /// 武器UI管理器，核心类
    /// </summary>
    public class PackUIControler : BaseControler<PackUIView>
    {
        /// <summary>
        /// 当前界面资源URL,Panel名字最好一样，这样能方便获取Panel名字
        /// </summary>
        public const string URL = "UIPrefabs/PackUI/PackUIPanel";

        /// <summary>
        /// 背包界面的数据管理器
        /// </summary>
        public PackProxy packProxy;

        public PackUIControler()
            : base()
        {
            packProxy = new PackProxy(this);
        }

        /// <summary>
        /// 当前选中的武器的数据类
        /// </summary>
        public EquipData SeleceEquipData
        {
            get
            {
                return packProxy.SeleceEquipData;
            }
        }

        protected override void LoadView()
        {
            LoadUrl(URL);
            PriorityCalculater.instance.AddPriorityData(2, CloseCallBack, this);
            UnityEngine.Debug.Log("load main ");
        }

        private void CloseCallBack(object ob)
        {
            // The object only carries the name. SendMessage runs synchronously, so the object can
            // be destroyed right after.
            UnityEngine.GameObject go = new UnityEngine.GameObject("ReturnButton");

            AppFacde.instance.GetControler<CommanUIControler>().baseView.gameObject.SendMessage("CommanButtonOnClick", go);
            //设置CommanUI作为窗口打开
            AppFacde.instance.GetControler<CommanUIControler>().OnSetOpenPanel(AppFacde.instance.GetControler<SelectChapterUIControler>());

            UnityEngine.GameObject.Destroy(go);
        }

        public override void CloseView()
        {
            base.CloseView();
            // Subscribed after base.CloseView so RelaseResource runs when an animation completes.
            // It unsubscribes itself first, so each close releases at most once.
            baseView.onAnimationComplete += RelaseResource;
        }

        private void RelaseResource()
        {
            baseView.onAnimationComplete -= RelaseResource;
            // A view shown again before its hide animation ended is kept.
            if (baseView.currentAnimationState != BaseView.MyAnimationState.Hided)
            {
                return;
            }
            UnityEngine.GameObject.Destroy(baseView.gameObject);
            baseView = null;
            TimeMgr.instance.InvokeFunction(1, 0, 0, Relase);
        }

        private void Relase()
        {
            System.GC.Collect();
            UnityLoader.Com.Loader.ResMgr.instance.UnloadObject(URL);
        }
    }
}
