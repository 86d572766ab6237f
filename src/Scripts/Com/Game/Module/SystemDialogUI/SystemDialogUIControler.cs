/*
 * Owns the shared system dialog panel and opens one of its dialogs at a time. Every Open method
 * opens the panel view first, then fills and shows the chosen dialog on baseView. LoadView
 * registers CloseCallBack with PriorityCalculater. That callback closes the panel and then replays
 * the active dialog's cancel path. GetActive tells which dialog is showing.
 */
using Scripts.Com.Game.Module.PackUI;
using Scripts.Com.Game.Module.SelectChapterUI;
using Scripts.Com.Game.Module.SelectLevelUI;
using UnityEngine;

namespace Scripts.Com.Game.Module.SystemDialogUI
{
    public class SystemDialogUIControler : BaseControler<SystemDialogUIView>
    {
        private const string URL = "UIPrefabs/SystemDialogUI/SystemDialogUIPanel";

        public SystemDialogUIControler()
        {
        }

        protected override void LoadView()
        {
            LoadUrl(URL);
            PriorityCalculater.instance.AddPriorityData(10, CloseCallBack, this);
        }

        public void CloseCallBack(object ob)
        {
            // The active dialog must be found before CloseView, because the view's Hide switches
            // most dialogs off and GetActive would then find none of them.
            UIParent current=GetActive();
            CloseView();
            if (current != null)
            {
                // The dialogs' OnClick methods are private, so the lookup includes non-public
                // instance methods. A throwaway GameObject named CancleButton is passed so each
                // dialog takes its non-confirm branch. TextDialog checks no name, so it runs its
                // usual confirm action.
                System.Reflection.MethodInfo onClickMethod = current.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                GameObject go= new GameObject("CancleButton");
                onClickMethod.Invoke(current, new object[] {go});
                GameObject.Destroy(go);
            }           
        }

        public UIParent GetActive()
        {
            // Dialogs are checked in a fixed order and the first one whose GameObject is active
            // wins; null means none is showing.
            if (baseView.textDialog.parent.activeSelf)
                return baseView.textDialog;
            if (baseView.helpDialog.parent.activeSelf)
                return baseView.helpDialog;
            if (baseView.unLockDialog.parent.activeSelf)
                return baseView.unLockDialog;
            if (baseView.exitDialog.parent.activeSelf)
                return baseView.exitDialog;
            if (baseView.errorBuyDialog.parent.activeSelf)
                return baseView.errorBuyDialog;
            if (baseView.faceBookDialog.parent.activeSelf)
                return baseView.faceBookDialog;
            if (baseView.unLockChapter.parent.activeSelf)
                return baseView.unLockChapter;
            if (baseView.equipTipsDialog.parent.activeSelf)
                return baseView.equipTipsDialog;
            return null;
        }

        public void OpenExitDialog()
        {
            OpenView();
            baseView.exitDialog.SetActive(true);
        }

        public void OpenTextDialog(int type, string title, string text)
        {
            OpenView();
            baseView.textDialog.OpenWithText(type, title, text);
        }

        public void OpenHelpDialog(int type, string title, string text)
        {
            OpenView();
            baseView.helpDialog.OpenWithText( type, title, text);
        }

        public void OpenEquipTipsDialog(int type, int num, EquipData equipData, int index)
        {
            OpenView();
            baseView.equipTipsDialog.OpenEquipTipsDialog(type, num, equipData, index);
        }

        public void OpenUnLockDialog(int openType,int costType, int costNum)
        {
            OpenView();
            baseView.unLockDialog.OpenUnLockDialog(openType, costType, costNum);
        }

        public void OpenUnLockChapterDialog(ChapterData chapterData)
        {
            OpenView();
            baseView.unLockChapter.OpenChpater(chapterData);
        }

        public void OpenUnLockLevelData(LevelData levelData)
        {
            OpenView();
            // Levels reuse the chapter unlock dialog, which then works on the level instead of a
            // chapter.
            baseView.unLockChapter.OpenLevel(levelData);
        }

        public void OpenErrorDialog(bool isInGame,int type, string title, string text)
        {
            OpenView();
            baseView.errorBuyDialog.OpenWithText(isInGame, type, title, text);
        }

        public void OpenFBDialog()
        {
            OpenView();
            baseView.faceBookDialog.SetActive(true);
        }
    }
}
