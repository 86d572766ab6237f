/*
 * Opens the login view from the LoginUIPanel prefab path.
 */
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module.LoginUI.View;

namespace Scripts.Com.Game.Module.LoginUI
{
    public sealed class LoginUIControler : BaseControler<LoginUIView>
    {
        private const string URL = "UIPrefabs/LoginUI/LoginUIPanel";

        protected override void LoadView()
        {
            base.LoadUrl(URL);
        }
    }
}
