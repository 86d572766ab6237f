/*
 * Handles the keypad input mode of the password mini game. Ten digit buttons append to InputLabel,
 * capped at the target length; Del removes the last digit, and Enter compares the entry with
 * passWord. currentPassWord mirrors the entry so ReInitialize can restore it. gameState is shared
 * with InputPWMiniGame: 1 means solved and 2 means a failure is being shown. While the state is 2,
 * digit input is blocked until the scheduled Reset sets it back to 0.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module.InputPWUI
{
    public class SpriteInput : UIParent
    {
        public Transform NumButtons;

        public UILabel InputLabel;
        public UILabel InputTextLabel;

        public string passWord;
        public string currentPassWord;

        public bool isSuccess;
        public InputPWMiniGame inputPWMiniGame;

        public BGSpriteList bgSpriteList;

        public SpriteInput(Transform parent, InputPWMiniGame inputPWMiniGame)
            : base(parent)
        {
            this.inputPWMiniGame = inputPWMiniGame;
            NumButtons = parent.FindChild("NumButtons");
            // The buttons must be named NumItem0 through NumItem9, because NumOnClick reads the
            // digit back from the name.
            for (int i = 0; i < 10; i++)
            {
                UIEventListener.Get(NumButtons.FindChild("NumItem" + i).gameObject).onClick += NumOnClick;

            }

            InputLabel = parent.FindChild("Input/Label").GetComponent<UILabel>();
            InputTextLabel = parent.FindChild("Input/TextLabel").GetComponent<UILabel>();
            InputLabel.text = string.Empty;
            InputTextLabel.text = string.Empty;

            UIEventListener.Get(parent.FindChild("NumItemDel").gameObject).onClick += DelOnClick;
            UIEventListener.Get(parent.FindChild("NumItemEnter").gameObject).onClick += EnterOnClick;

            bgSpriteList = new BGSpriteList(parent.FindChild("BGSpriteList"));
            // An empty name hides the background until SetBG is called.
            bgSpriteList.OpenNew(string.Empty);
        }

        void DelOnClick(GameObject go)
        {
            if (isSuccess || !inputPWMiniGame.enabled)
            {
                return;
            }

            // On an empty entry Del only plays the click sound.
            if (!string.IsNullOrEmpty(InputLabel.text))
            {
                InputLabel.text = InputLabel.text.Substring(0, InputLabel.text.Length - 1);
                currentPassWord = InputLabel.text;
            }

            SoundsMgr.instance.ClickPlay();
        }

        public void ReInitialize()
        {
            inputPWMiniGame.delayTime = 0;
            inputPWMiniGame.remainTime = 0;
            InputLabel.text = string.Empty;
            // A solved game keeps an empty entry; otherwise the digits typed before the rebuild
            // are shown again.
            if (inputPWMiniGame.gameState != 1)
            {
                InputLabel.text = currentPassWord;
            }
        }

        public void SetBG()
        {
            bgSpriteList.OpenNew(inputPWMiniGame.viewData.staticViewVo.inputBackPic);
        }

        void EnterOnClick(GameObject go)
        {
            if (isSuccess || !inputPWMiniGame.enabled)
            {
                return;
            }
            // Enter on an empty entry is ignored with no sound.
            if (string.IsNullOrEmpty(InputLabel.text))
            {
                return;
            }
            if (InputLabel.text == passWord)
            {
                OnSuccess();
            }
            else
            {
                OnFail();

            }

            SoundsMgr.instance.ClickPlay();
        }

        void OnSuccess()
        {
            isSuccess = true;
            InputTextLabel.text = "CORRECT ANSWER";
            InputTextLabel.color = Color.green;
            InputLabel.text = string.Empty;
            inputPWMiniGame.gameState = 1;
            inputPWMiniGame.OnSuccess(inputPWMiniGame.viewData);
        }

        void OnFail()
        {
            InputTextLabel.text = "WRONG ANSWER";
            InputTextLabel.color = Color.red;
            InputLabel.text = string.Empty;
            currentPassWord = string.Empty;
            // Reset is scheduled to clear the message and return gameState to 0, and
            // FloashAniamtion toggles the message's visibility so it blinks until then.
            TimeMgr.instance.InvokeFunction(UnityLoader.Com.Loader.UIInvokeType.Initialize, 1500, 0, Reset);
            TimeMgr.instance.InvokeFunction(UnityLoader.Com.Loader.UIInvokeType.FixedUpdate, 200, 200, FloashAniamtion);

            // A state of 2 blocks NumOnClick, so no digits can be typed while the failure message
            // is shown.
            inputPWMiniGame.gameState = 2;
        }

        public void FloashAniamtion()
        {
            InputTextLabel.enabled = !InputTextLabel.enabled;
        }

        public void Reset()
        {
            // The label is switched back on, because the blinking may have left it hidden.
            InputTextLabel.enabled = true;
            InputTextLabel.text = string.Empty;
            InputLabel.text = string.Empty;
            isSuccess = false;
            inputPWMiniGame.delayTime = 0;
            inputPWMiniGame.remainTime = 0f;
            inputPWMiniGame.gameState = 0;
        }


        private void NumOnClick(GameObject go)
        {

            if (isSuccess || !inputPWMiniGame.enabled || inputPWMiniGame.gameState != 0)
            {
                return;
            }

            // "NumItem" is seven characters long, so Substring(7) leaves the digit; for example,
            // "NumItem4" gives 4.
            int num = int.Parse(go.name.Substring(7));
            // Digits beyond the length of the code are dropped, but the click sound still plays.
            if (InputLabel.text.Length < passWord.Length)
            {
                InputLabel.text += num.ToString();
            }
            SoundsMgr.instance.ClickPlay();
            currentPassWord = InputLabel.text;
        }
    }
}
