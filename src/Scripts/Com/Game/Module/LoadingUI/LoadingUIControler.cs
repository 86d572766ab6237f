/*
 * Loads the loading panel, and when it closes it destroys the view object and then asks Unity to
 * unload assets nothing references.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module.LoadingUI
{
    public class LoadingUIControler : BaseControler<LoadingUIView>
    {
        private const string URL = "UIPrefabs/LoadingUI/LoadingUIPanel";

        protected override void LoadView()
        {
            base.LoadUrl(URL);
        }

        public override void CloseView()
        {
            base.CloseView();
            // The view is destroyed and its reference cleared, so the controller must load it
            // again before its next use.
            GameObject.Destroy(baseView.gameObject);
            baseView = null;
            // Unloading is scheduled through TimeMgr rather than called here, since Destroy only
            // takes effect at the end of the frame and the panel's assets would still count as
            // used.
            TimeMgr.instance.InvokeFunction(UnityLoader.Com.Loader.UIInvokeType.Initialize, 0, 0, RelaseResource);
        }

        public void RelaseResource()
        {
            Resources.UnloadUnusedAssets();
        }
    }
}
