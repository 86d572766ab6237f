/*
 * Polls a fixed set of keys each time Update runs and forwards held, pressed and released states
 * to MyInput.instance via SendMessage, passing the KeyCode. Update has to run once per frame for
 * the pressed and released checks to be caught.
 */
using UnityEngine;

namespace Scripts.Com.Game.IO
{
    public class KeyListener
    {
        private int length;

        public KeyCode[] listenKeyCodeList = new KeyCode[] { KeyCode.Return, KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.UpArrow, KeyCode.DownArrow,
                                                           KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Space, KeyCode.Home, KeyCode.Escape};
        public void Update()
        {
            // The length is re-read on each call, so changes to the public array take effect at
            // once.
            this.length = this.listenKeyCodeList.Length;

            for (int i = 0; i < this.length; ++i)
            {
                // One key can send several messages in the same frame; a fresh press yields both
                // OnKey and OnKeyDown.
                if(Input.GetKey(listenKeyCodeList[i]))
                {
                    MyInput.instance.SendMessage("OnKey", listenKeyCodeList[i]);
                }

                if (Input.GetKeyDown(listenKeyCodeList[i]))
                {
                    MyInput.instance.SendMessage("OnKeyDown", listenKeyCodeList[i]);
                }

                if (Input.GetKeyUp(listenKeyCodeList[i]))
                {
                    MyInput.instance.SendMessage("OnKeyUp", listenKeyCodeList[i]);
                }
            }
        }
    }
}
