/*
 * Loads the settings panel and registers its back-key handler at priority 2. On back it sends a
 * return click to the common bar and makes chapter selection the open panel, passing a temporary
 * ReturnButton object that is destroyed once the synchronous SendMessage has returned.
 */
using UnityEngine;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module.SelectChapterUI;

namespace Scripts.Com.Game.Module.SettingUI
{
    /// <summary>
    /// 设置界面控制类：返回键优先级2，回到章节选择
    /// </summary>
    public class SettingUIControler : BaseControler<SettingUIView>
    {
        private const string URL = "UIPrefabs/SettingUI/SettingUIPanel";

        protected override void LoadView()
        {
            LoadUrl(URL);
            PriorityCalculater.instance.AddPriorityData(2, CloseCallBack, this);
        }

        public void CloseCallBack(object ob)
        {
            GameObject tempGo = new GameObject("ReturnButton");
            AppFacde.instance.GetControler<CommanUIControler>().baseView.gameObject.SendMessage("CommanButtonOnClick", tempGo);
            AppFacde.instance.GetControler<CommanUIControler>().OnSetOpenPanel(AppFacde.instance.GetControler<SelectChapterUIControler>());
            Object.Destroy(tempGo);
        }
    }
}
