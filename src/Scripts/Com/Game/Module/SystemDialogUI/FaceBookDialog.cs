/*
 * Offers three Facebook actions, each handed to FaceBookPluginsManage: sharing a feed post,
 * sharing a screenshot and inviting friends. The three buttons and the background all feed one
 * OnClick. It picks the action by the clicked GameObject's name and then always closes the dialog
 * panel.
 */
using Scripts.Com.Game.Consts;
using UnityEngine;

namespace Scripts.Com.Game.Module.SystemDialogUI
{
    public class FaceBookDialog : UIParent
    {
        GameObject FBShare;
        GameObject FBSharePicture;
        GameObject FBInvite;
        public FaceBookDialog(Transform parent) : base(parent)
        {
            FBShare = parent.FindChild("FBShare").gameObject;
            FBSharePicture = parent.FindChild("FBSharePicture").gameObject;
            FBInvite = parent.FindChild("FBInvite").gameObject;
            FBShare.transform.FindChild("Label").GetComponent<UILabel>().text = UIConst.FBShare;
            FBSharePicture.transform.FindChild("Label").GetComponent<UILabel>().text = UIConst.FBSharePicture;
            FBInvite.transform.FindChild("Label").GetComponent<UILabel>().text = UIConst.FBInvite;
            UIEventListener.Get(FBShare).onClick += OnClick;
            UIEventListener.Get(FBSharePicture).onClick += OnClick;
            UIEventListener.Get(FBInvite).onClick += OnClick;
            // The background is wired to the same handler, so clicking it dismisses the dialog
            // without running an action.
            UIEventListener.Get(parent.FindChild("Background").gameObject).onClick += OnClick;
            parent.FindChild("Label").GetComponent<UILabel>().text = UIConst.Facebook;
            SetActive(false);
        }

        private void OnClick(GameObject go)
        {
            switch (go.name)
            {
                case "Background":
                    break;
                case "FBShare":
                    FaceBookPluginsManage.instace.CallFBFeed();                    
                    break;
                case "FBSharePicture":
                    // TakeScreenshot is an enumerator, so it runs as a coroutine hosted by TimeMgr
                    // rather than being called directly.
                    TimeMgr.instance.StartCoroutine_Auto(FaceBookPluginsManage.instace.TakeScreenshot());
                    break;
                case "FBInvite":
                    FaceBookPluginsManage.instace.CallAppRequestAsFriendSelector();
                    break;
            }
            AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();
        }
    }
}
