/*
 * Runs a step-by-step newbie guide overlay. OpenGuide shows either a text dialog (TipsItem) or a
 * pointing hand (NewbieItem), then hooks one event on the main, prop or system dialog view. The
 * hooked handler reports the player's action back to GuideMgr through Excute. currentUse holds the
 * item now on screen and drives the per-frame logic in Update, while CloseGuide hides it and
 * detaches the prop list handlers. The help button, unlock dialog and long press handlers detach
 * themselves once they fire, so OpenGuide must be called again before that step listens again.
 */
using UnityEngine;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Module.Guide;
using Scripts.Com.Game.Module.MainUI;
using Scripts.Com.Game.Module.SelectLevelUI;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.Module.SystemDialogUI;
using Scripts.Com.Game.Module.PropUI;
using Scripts.Com.Game.Module.ResultUI;

namespace Scripts.Com.Game.Module.NewbieUI
{
    public class NewbieUIView : BaseView
    {
        private UISprite Background;
        public GameObject prefabs;
        private NewbieItem newbieItem;
        private NewbieItem newbieItemNoScale;
        public TipsItem tipsItem;
        /// <summary>
        /// The guide item now on screen, or null when no step is showing. Update and CloseGuide
        /// both key off it.
        /// </summary>
        public UIParent currentUse;
        public TextAsset handAsset;

        /// <summary>
        /// True while Update has hidden the result view for a guide step, so the view is shown
        /// again only if this class was the one that hid it.
        /// </summary>
        private bool hasSet = false;
        public override void Initialize()
        {
            // The animation asset goes on a static field of NewbieItem, and it is set before the
            // two items below are built.
            NewbieItem.handAnimationText = handAsset;
            base.Initialize();
            newbieItem = new NewbieItem(this.transform.FindChild("Anchor"));
            // Five objects are wired to OnClick: either hint, the tips confirm button and the tips
            // background. OnClick always reports a Dialog step, whichever of them was clicked.
            UIEventListener.Get(newbieItem.Hint).onClick += OnClick;
            newbieItemNoScale = new NewbieItem(this.transform.FindChild("AnchorNoneScale"));
            UIEventListener.Get(newbieItemNoScale.Hint).onClick += OnClick;
            tipsItem = new TipsItem(this.transform.FindChild("AnchorCenter/Offset/TipsItem"));
            UIEventListener.Get(tipsItem.ConfirmButton).onClick += OnClick;
            UIEventListener.Get(tipsItem.Background).onClick += OnClick;
            prefabs = ResMgr.instance.LocalLoad("UIPrefabs/Target") as GameObject;
            // All three items start hidden with no step active, and OpenGuide turns one of them
            // on.
            tipsItem.SetActive(false);
            newbieItem.SetActive(false);
            newbieItemNoScale.SetActive(false);
            currentUse = null;
        }

        public override void Show()
        {
            base.Show();
        }

        private void Update()
        {
            // While a guide item is up, the result view is hidden and hasSet records it. Once
            // currentUse is back to null, the view is shown again and hasSet is cleared, so a
            // result view that other code hid is left alone.
            ResultUIControler result = AppFacde.instance.GetControler<ResultUIControler>();

            if (currentUse != null)
            {
                if (result.baseView != null && result.baseView.gameObject.activeSelf)
                {
                    result.baseView.gameObject.SetActive(false);
                    hasSet = true;
                }
            }
            else if (hasSet)
            {
                hasSet = false;
                result.baseView.gameObject.SetActive(true);
            }

            if (currentUse != null)
            {
                currentUse.Update();
            }

            // The controller is enabled only while the text dialog is the active item. During
            // pointing steps, or with no step, it is disabled again every frame.
            if (currentUse == this.tipsItem)
            {
                controler.enabled = true;
            }
            else
            {
                controler.enabled = false;
            }
        }
        /// <summary>
        /// Shows the item for one guide step and subscribes the handler that detects its
        /// completion. content is the dialog text for Dialog and the prop target for the pointing
        /// steps, and the Cost branch does not read it. ClickDisplay and any unlisted type change
        /// nothing.
        /// </summary>
        public void OpenGuide(GuideType type, string content)
        {
            switch (type)
            {
                case GuideType.Dialog:
                    tipsItem.SetActive(true);
                    tipsItem.DescribeLabel.text = content;
                    currentUse = tipsItem;
                    break;
                case GuideType.ClickDisplay:
                    break;
                case GuideType.OpenProp:
                    newbieItem.SetActive(true);
                    currentUse = newbieItem;
                    AppFacde.instance.GetControler<MainUIControler>().baseView.propList.usePropEvent += PropOnDoubleClick;
                    newbieItem.SetPosition(content, 1);
                    newbieItem.SetSprite(UIConst.DoubleClick);
                    break;
                case GuideType.UseProp:
                    AppFacde.instance.GetControler<MainUIControler>().baseView.propList.clickSelectEvent += PropOnClick;
                    newbieItem.SetActive(true);
                    currentUse = newbieItem;
                    newbieItem.SetSprite(UIConst.Click);
                    newbieItem.SetPosition(content, 0);
                    break;
                case GuideType.MixProp:
                    AppFacde.instance.GetControler<MainUIControler>().baseView.propList.combinePropEvent += CombineProp;
                    newbieItem.SetActive(true);
                    newbieItem.SetSprite(UIConst.Drag);
                    currentUse = newbieItem;
                    newbieItem.MixSetPosition(content);
                    break;
                case GuideType.Cost:
                    // If the tips were already obtained, the Cost step is skipped: GuideMgr moves
                    // straight to the next step and nothing is shown.
                    if (AppFacde.instance.GetControler<SelectLevelUIControler>().selectLevelData.hasGetTips == true)
                    {
                        GuideMgr.instance.Next();
                    }
                    else
                    {
                        AppFacde.instance.GetControler<MainUIControler>().baseView.helpOnClick += HelpOnClick;
                        newbieItem.SetActive(true);
                        newbieItem.SetSprite(UIConst.Click);
                        currentUse = newbieItem;
                        newbieItem.SetPosition(AppFacde.instance.GetControler<MainUIControler>().baseView.HelpButton, false);
                    }
                    break;
                case GuideType.LookProp:
                    // Kept so PropOnLongPress can ignore long presses on any other prop.
                    this.content = content;
                    AppFacde.instance.GetControler<PropUIControler>().baseView.longPressPropEvent += PropOnLongPress;
                    newbieItem.SetActive(true);
                    newbieItem.SetSprite(UIConst.LongPress);
                    currentUse = newbieItem;
                    newbieItem.SetPosition(content, 2);
                    break;
                default:
                    break;
            }
        }

        private string content;
        private void PropOnLongPress(PropData propData)
        {
            // A long press on another prop is ignored and the handler stays attached. Only a
            // matching prop reports the step and detaches the handler.
            if (propData.baseAttribute.id != content)
            {
                return;
            }
            GuideMgr.instance.Excute(GuideType.LookProp, null, null, null, null, null,propData.baseAttribute.id);
            AppFacde.instance.GetControler<PropUIControler>().baseView.longPressPropEvent -= PropOnLongPress;
        }

        /// <summary>
        /// First half of the Cost step. After the help button is pressed, the hand moves to the
        /// unlock dialog's confirm button, and listeners are added to both the dialog's cancel and
        /// confirm.
        /// </summary>
        private void HelpOnClick()
        {
            AppFacde.instance.GetControler<MainUIControler>().baseView.helpOnClick -= HelpOnClick;
            AppFacde.instance.GetControler<SystemDialogUIControler>().baseView.unLockDialog.cancleDelegate += OnUnLockCancle;
            AppFacde.instance.GetControler<SystemDialogUIControler>().baseView.unLockDialog.confirmDelegate += OnUnLockConfirm;

            newbieItem.SetActive(true);
            newbieItem.SetSprite(UIConst.Click);
            currentUse = newbieItem;
            newbieItem.SetPosition(AppFacde.instance.GetControler<SystemDialogUIControler>().baseView.unLockDialog.ConfirmButton, true);
            // Changes the NGUI starting render queue of the system dialog panel, which sets where
            // its widgets fall in the draw order.
            AppFacde.instance.GetControler<SystemDialogUIControler>().baseView.GetComponent<UIPanel>().startingRenderQueue = 6100;
        }

        private void OnUnLockCancle()
        {
            AppFacde.instance.GetControler<SystemDialogUIControler>().baseView.unLockDialog.cancleDelegate -= OnUnLockCancle;
            AppFacde.instance.GetControler<SystemDialogUIControler>().baseView.unLockDialog.confirmDelegate -= OnUnLockConfirm;
            // Cancelling restarts the Cost step: OpenGuide checks hasGetTips again and, if it is
            // still false, points at the help button again.
            OpenGuide(GuideType.Cost, null);
        }

        private void OnUnLockConfirm()
        {
            AppFacde.instance.GetControler<SystemDialogUIControler>().baseView.unLockDialog.cancleDelegate -= OnUnLockCancle;
            AppFacde.instance.GetControler<SystemDialogUIControler>().baseView.unLockDialog.confirmDelegate -= OnUnLockConfirm;
            // Both unlock listeners are removed before reporting, so a second confirm or cancel
            // cannot report the step twice.
            GuideMgr.instance.Excute(GuideType.Cost, null,null,null,null,null,null);
        }

        /// <summary>
        /// Removing a handler that was never added is a no-op for C# events, so all three prop list
        /// handlers are detached whatever step was open. The LookProp, help and unlock handlers are
        /// not touched here.
        /// </summary>
        public void CloseGuide()
        {
            if (currentUse != null)
            {
                currentUse.SetActive(false);
                currentUse = null;
            }
            MainUIView mainUIView = AppFacde.instance.GetControler<MainUIControler>().baseView;
            if (mainUIView != null)
            {
                mainUIView.propList.usePropEvent -= PropOnDoubleClick;
                mainUIView.propList.clickSelectEvent -= PropOnClick;
                mainUIView.propList.combinePropEvent -= CombineProp;
            }
        }

        private void PropOnClick(PropData propData)
        {
            // GuideMgr.Excute takes the prop id in a different argument slot for each step: third
            // for UseProp, fourth for OpenProp, fifth and sixth for MixProp, and seventh for
            // LookProp.
            GuideMgr.instance.Excute(GuideType.UseProp, null, propData.baseAttribute.id, null, null, null, null);
        }

        private void PropOnDoubleClick(PropData propData)
        {
            GuideMgr.instance.Excute(GuideType.OpenProp, null, null, propData.baseAttribute.id, null, null, null);
        }

        private void CombineProp(PropData propData1, PropData propData2)
        {
            GuideMgr.instance.Excute(GuideType.MixProp, null, null, null, propData1.baseAttribute.id, propData2.baseAttribute.id, null);
        }

        private void OnSuccess(TurnOverUI.ViewData viewData)
        {
        }

        private void OnClick(GameObject go)
        {
            // Whichever registered object was clicked, the tips dialog is hidden and a Dialog step
            // is reported. currentUse is not cleared here.
            SoundsMgr.instance.ClickPlay();
            tipsItem.SetActive(false);
            GuideMgr.instance.Excute(GuideType.Dialog, null, null, null, null, null, null);
        }
    }

    /// <summary>
    /// Wraps the tips dialog: a text label plus a confirm button and a background, both of which
    /// are routed to OnClick.
    /// </summary>
    public class TipsItem : UIParent
    {
        public UILabel DescribeLabel;
        public GameObject ConfirmButton;
        public GameObject Background;
        public TipsItem(Transform parent) : base(parent)
        {
            ConfirmButton = parent.FindChild("ConfirmButton").gameObject;
            Background = parent.FindChild("Background").gameObject;
            DescribeLabel = parent.FindChild("DescribeLabel").GetComponent<UILabel>();
        }
    }

}
