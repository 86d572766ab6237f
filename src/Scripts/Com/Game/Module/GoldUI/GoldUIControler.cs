/*
 * Loads the gold shop panel and registers its back-key handler at priority 3. On back, if the shop
 * is not part of the main UI, it sends a return click to the common bar and makes chapter
 * selection the open panel; otherwise it sends a return click to its own view. Closing destroys
 * the view object, clears baseView and schedules unloading of the prefab through TimeMgr.
 */
using UnityEngine;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module.SelectChapterUI;

namespace Scripts.Com.Game.Module.GoldUI
{
    /// <summary>
    /// 金币商店控制类：返回键优先级3，关闭时销毁界面并卸载
    /// </summary>
    public class GoldUIControler : BuyBaseControler<GoldUIView>
    {
        private const string URL = "UIPrefabs/GoldUI/GoldUIPanel";

        protected override void LoadView()
        {
            LoadUrl(URL);
            PriorityCalculater.instance.AddPriorityData(3, CloseCallBack, this);
        }

        public void CloseCallBack(object ob)
        {
            // A temporary object named ReturnButton is passed as the click source; SendMessage
            // delivers synchronously, so destroying it afterwards is after every receiver has run.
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
            GameObject.Destroy(baseView.gameObject);
            baseView = null;
            // Unloading the prefab is scheduled through TimeMgr instead of being done right after
            // the view object is destroyed.
            TimeMgr.instance.InvokeFunction(1, 0, 0, Relase);
        }

        private void Relase()
        {
            ResMgr.instance.UnloadObject(URL);
        }
    }
}
