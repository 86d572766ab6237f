/*
 * Loads the newbie guide panel and registers its back-key handler at priority 4, which forwards a
 * click of the tips confirm button to the view. CloseView and RelaseResource both do nothing when
 * no view is loaded; RelaseResource also destroys the view, clears it, disables the controller and
 * unloads the prefab.
 */
using UnityEngine;
using UnityLoader.Com.Loader;

namespace Scripts.Com.Game.Module.NewbieUI
{
    /// <summary>
    /// 新手引导界面控制类；返回键在文字提示显示时等同点击确认
    /// </summary>
    public class NewbieUIControler : BaseControler<NewbieUIView>
    {
        private const string URL = "UIPrefabs/NewbieUI/NewbieUIPanel";

        protected override void LoadView()
        {
            LoadUrl(URL);
            PriorityCalculater.instance.AddPriorityData(4, CloseCallBack, this);
        }

        private void CloseCallBack(object ob)
        {
            // SendMessage calls an OnClick method on the view's GameObject with the confirm button
            // as its argument.
            baseView.gameObject.SendMessage("OnClick", baseView.tipsItem.ConfirmButton);
        }

        public override void CloseView()
        {
            if (baseView == null) return;
            base.CloseView();
        }

        /// <summary>
        /// 销毁界面并释放资源
        /// </summary>
        public void RelaseResource()
        {
            if (baseView == null) return;
            GameObject.Destroy(baseView.gameObject);
            // Cleared so later null checks, including the ones in GuideMgr.Next, see that no view
            // is loaded.
            baseView = null;
            enabled = false;
            ResMgr.instance.UnloadObject(URL);
        }
    }
}
