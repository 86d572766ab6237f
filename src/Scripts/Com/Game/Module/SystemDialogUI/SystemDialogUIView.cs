/*
 * Builds and shows the system dialog panel. Initialize wraps each dialog node under
 * AnchorCenter/Offset in its dialog class and hides it, so the controller can later show just one;
 * helpDialog reuses TextDialog on a different node. Show turns on the panel's own Mask. Hide
 * switches the dialogs off, hides the panel, clears both masks and resets the panel's starting
 * render queue.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module.SystemDialogUI
{
    public class SystemDialogUIView : BaseView
    {
        public ExitDialog exitDialog;
        public UnLockDialog unLockDialog;
        public TextDialog textDialog;
        public TextDialog helpDialog;
        public ErrorBuyDialog errorBuyDialog;
        public FaceBookDialog faceBookDialog;
        public UnLockChapter unLockChapter;
        public EquipTipsDialog equipTipsDialog;
        private GameObject Mask;

        public SystemDialogUIView()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            exitDialog = new ExitDialog(transform.FindChild("AnchorCenter/Offset/ExitDialog"));
            exitDialog.SetActive(false);
            unLockDialog = new UnLockDialog(transform.FindChild("AnchorCenter/Offset/UnLockDialog"));
            unLockDialog.SetActive(false);
            textDialog = new TextDialog(transform.FindChild("AnchorCenter/Offset/TextDialog"));
            textDialog.SetActive(false);
            helpDialog = new TextDialog(transform.FindChild("AnchorCenter/Offset/HelpDialog"));
            helpDialog.SetActive(false);
            errorBuyDialog = new ErrorBuyDialog( transform.FindChild("AnchorCenter/Offset/ErrorBuyDialog"));
            errorBuyDialog.SetActive(false);
            faceBookDialog = new FaceBookDialog(transform.FindChild("AnchorCenter/Offset/FaceBookDialog"));
            faceBookDialog.SetActive(false);
            unLockChapter = new UnLockChapter(transform.FindChild("AnchorCenter/Offset/UnLockChapter"));
            unLockChapter.SetActive(false);
            equipTipsDialog = new EquipTipsDialog(transform.FindChild("AnchorCenter/Offset/EquipTipsDialog"));
            equipTipsDialog.SetActive(false);
            Mask = transform.FindChild("Mask").gameObject;
        }

        public override void Show()
        {
            base.Show();
            Mask.SetActive(true);
        }

        public override void Hide()
        {
            // errorBuyDialog and equipTipsDialog are not switched off here; each hides itself in
            // its own OnClick.
            exitDialog.SetActive(false);
            unLockDialog.SetActive(false);
            textDialog.SetActive(false);
            helpDialog.SetActive(false);
            faceBookDialog.SetActive(false);
            unLockChapter.SetActive(false);
            base.Hide();
            // The app-wide mask is cleared as well, because other views such as SudokuUIView also
            // switch it.
            AppEngine.instance.mask.SetActive(false);
            Mask.SetActive(false);
            // The starting render queue is put back to a fixed value each time the panel hides.
            base.gameObject.GetComponent<UIPanel>().startingRenderQueue = 6160;
        }
    }
}
