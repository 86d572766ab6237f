/*
 * Loads, closes and unloads the diamond purchase window. LoadView loads the prefab and registers
 * CloseCallBack with PriorityCalculater at priority 3. CloseCallBack routes a close request
 * according to how the window was opened. CloseView destroys the view object and clears baseView,
 * so the next OpenInGame rebuilds it. It then schedules a TimeMgr call that unloads the prefab.
 */
using UnityEngine;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module.ResultUI;
using Scripts.Com.Game.Module.MainUI;
using Scripts.Com.Game.Module.SelectChapterUI;
using SaveDataTools;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Vo;
using UIComman;
namespace Scripts.Com.Game.Module.DiamondUI
{
    /// <summary>
    /// 钻石窗口控制类
    /// </summary>
    public class DiamondUIControler : BuyBaseControler<DiamondUIView>
    {
        private const string URL = "UIPrefabs/DiamondUI/DiamondUIPanel";
        public DiamondUIControler():base()
        {
        }

        protected override void LoadView()
        {
            LoadUrl(URL);

            PriorityCalculater.instance.AddPriorityData(3, CloseCallBack, this);
        }

        /// <summary>
        /// A temporary GameObject named ReturnButton is passed as the click argument and destroyed
        /// afterwards. SendMessage looks up the named method on that GameObject's components. A
        /// window opened through OpenView closes through the common UI's button handler and then
        /// marks chapter select as the open panel. An in-game window runs its own return handler
        /// instead.
        /// </summary>
        public void CloseCallBack(object ob)
        {
            GameObject tempGo = new GameObject("ReturnButton");
            if (!isMainUI)
            {
                AppFacde.instance.GetControler<CommanUIControler>().baseView.gameObject.SendMessage("CommanButtonOnClick", tempGo);
                AppFacde.instance.GetControler<CommanUIControler>().OnSetOpenPanel(AppFacde.instance.GetControler<SelectChapterUIControler>());
            }
            else
            {
                baseView.SendMessage("ReturnButtonOnClick", tempGo);
            }
            GameObject.Destroy(tempGo);
        }

        public override void CloseView()
        {
            base.CloseView();
            baseView.onAnimationComplete += RelaseResource;
            RelaseResource();
        }

        /// <summary>
        /// Unhooks itself first, so a later animation completion cannot call it again on a view
        /// that no longer exists.
        /// </summary>
        private void RelaseResource()
        {
            baseView.onAnimationComplete -= RelaseResource;
            GameObject.Destroy(baseView.gameObject);
            baseView = null;
            TimeMgr.instance.InvokeFunction(1, 0, 0, Relase);
        }

        private void Relase()
        {
            ResMgr.instance.UnloadObject(URL);
        }
    }
}
