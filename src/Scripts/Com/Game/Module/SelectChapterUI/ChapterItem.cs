/*
 * One chapter cell in chapter selection. Clicking its background texture opens the level selection
 * view and closes the chapter selection view, and the lock sprite starts hidden.
 */
using UnityEngine;
using Scripts.Com.Game.Module.SelectLevelUI;
using UnityLoader.Com.Loader;

namespace Scripts.Com.Game.Module.SelectChapterUI
{
    /// <summary>
    /// 章节视图
    /// </summary>
    public class ChapterItem : UIParent
    {
        public UITexture uiTexture;

        public UISprite Lock;

        public int chapterIndex;

        public ChapterItem(Transform parent) : base(parent)
        {
            uiTexture = parent.FindChild("Background").GetComponent<UITexture>();
            // Only the background texture receives clicks, not the cell root.
            UIEventListener.Get(uiTexture.gameObject).onClick += ChapterOnClick;
            Lock = parent.FindChild("Lock").GetComponent<UISprite>();
            // Nothing in this class turns the lock back on.
            Lock.enabled = false;
      
        }


        public void ChapterOnClick(GameObject go)
        {
            AppFacde.instance.GetControler<SelectLevelUIControler>().OpenView();//打开关卡界面视图
            AppFacde.instance.GetControler<SelectChapterUIControler>().CloseView();//关闭当前视图
            Debug.Log("xxxx");
        }

    }
}
