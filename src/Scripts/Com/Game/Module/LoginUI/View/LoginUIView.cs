/*
 * Login panel view that wires every child of AnchorBottom/Offset/Buttons to one shared click
 * handler.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module.LoginUI.View
{
    public sealed class LoginUIView : BaseView
    {
        /// <summary>
        /// init
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            GameObject btns = transform.Find("AnchorBottom/Offset/Buttons").gameObject;
            for (int i = 0; i < btns.transform.childCount; i++) {
                UIEventListener.Get(btns.transform.GetChild(i).gameObject).onClick += OnClickButtons;
            }
        }
		



        private void OnClickButtons(GameObject go){

		}
    }
}
