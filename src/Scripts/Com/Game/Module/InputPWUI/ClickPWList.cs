/*
 * Builds a row of digit wheels that the player cycles through to match a target code. Initialize
 * and ReInitialize clear the parent and create one clickable item per digit, centred around x = 0.
 * Each click advances one digit from 9 back to 0 and rebuilds the entered string. When that string
 * equals targetPassWord, the owning mini game is told it succeeded. gameState is shared with
 * InputPWMiniGame, and OnSuccess sets it to 1, which makes later clicks do nothing.
 */
using UnityEngine;
using UnityLoader.Com.Loader;

namespace Scripts.Com.Game.Module.InputPWUI
{
    public class ClickPWList : UIParent
    {
        public ClickPassWord[] clickPassWordArray;
        private string _passWord;
        public string targetPassWord;
        private GameObject prefabs;
        private Vector2 distance = new Vector2(110, 0);
        public InputPWMiniGame inputPWMiniGame;
        public ClickPWList(Transform parent, InputPWMiniGame inputPWMiniGame)
            : base(parent)
        {
            this.inputPWMiniGame = inputPWMiniGame;
            int count = parent.childCount;
            // The array is first sized to the prefab's existing children and then filled by
            // nothing, so its slots stay null until Initialize runs;
            // InputPWMiniGame.RelaseResource checks for that.
            clickPassWordArray = new ClickPassWord[count];

            prefabs = ResMgr.instance.LocalLoad("UIPrefabs/InputPWUI/Item") as GameObject;
            UIComman.Clear(parent, true);
        }

        public string passWord
        {
            get
            {
                return _passWord;
            }
        }

        public void Initialize(string num)
        {
            inputPWMiniGame.delayTime = .5f;
            inputPWMiniGame.remainTime = 1;

            UIComman.Clear(parent.transform, true);
            int count = num.Length;
            // The row is centred on zero. For example, with 4 digits and a spacing of 110 the
            // start is -1.5 * 110 = -165, which gives positions -165, -55, 55 and 165.
            Vector2 startPoint = new Vector2(-(count - 1) / 2.0f * distance.x, 0);

            clickPassWordArray = new ClickPassWord[count];
            GameObject go;
            for (int i = 0; i < count; i++)
            {
                go = NGUITools.AddChild(parent, prefabs);
                // Each item is named after its index so that OnClick can find its slot again with
                // int.Parse(go.name).
                go.name = i.ToString();
                clickPassWordArray[i] = new ClickPassWord(go.transform);
                clickPassWordArray[i].localPosition = new Vector3(startPoint.x + i * distance.x, 0, 0);
                clickPassWordArray[i].sprite.spriteName = inputPWMiniGame.viewData.staticViewVo.inputNumPic;
                clickPassWordArray[i].sprite.MakePixelPerfect();

                UIEventListener.Get(clickPassWordArray[i].parent).onClick += OnClick;
            }
            // All new digits start at 0, so passWord becomes a run of zeros as long as num.
            RefleshpassWord();
        }

        /// <summary>
        /// Rebuilds the wheels from the digits already entered in _passWord, so the player's
        /// progress survives a rebuild. _passWord must therefore hold at least
        /// targetPassWord.Length digits, each from 0 to 9.
        /// </summary>
        public void ReInitialize()
        {
            inputPWMiniGame.delayTime = .5f;
            inputPWMiniGame.remainTime = .5f;
            UIComman.Clear(parent.transform, true);
            int count = targetPassWord.Length;
            Vector2 startPoint = new Vector2(-(count - 1) / 2.0f * distance.x, 0);

            clickPassWordArray = new ClickPassWord[count];
            GameObject go;
            for (int i = 0; i < count; i++)
            {
                go = NGUITools.AddChild(parent, prefabs);
                go.name = i.ToString();
                clickPassWordArray[i] = new ClickPassWord(go.transform);
                clickPassWordArray[i].localPosition = new Vector3(startPoint.x + i * distance.x, 0, 0);
                clickPassWordArray[i].Label.text = _passWord[i].ToString();
                clickPassWordArray[i].num = byte.Parse(_passWord[i].ToString());
                clickPassWordArray[i].sprite.spriteName = inputPWMiniGame.viewData.staticViewVo.inputNumPic;
                clickPassWordArray[i].sprite.MakePixelPerfect();

                UIEventListener.Get(clickPassWordArray[i].parent).onClick += OnClick;
            }
        }

        public void OnClick(GameObject go)
        {
            // A state of 1 means the code was already matched, so further clicks are ignored.
            if (inputPWMiniGame.gameState == 1)
            {
                return;
            }

            inputPWMiniGame.CallBack();
            int i = int.Parse(go.name);
            clickPassWordArray[i].num++;
            // Each click advances the digit by one and wraps after 9: 7 becomes 8, 9 becomes 0.
            if (clickPassWordArray[i].num > 9)
            {
                clickPassWordArray[i].num = 0;
            }
            clickPassWordArray[i].Label.text = clickPassWordArray[i].num.ToString();
            RefleshpassWord();
            if (passWord == targetPassWord)
            {
                OnSuccess();
            }


            SoundsMgr.instance.ClickPlay();
        }

        /// <summary>
        /// Each num is a single digit from 0 to 9, so the string has exactly one character per
        /// wheel and can be compared directly with targetPassWord.
        /// </summary>
        void RefleshpassWord()
        {
            string temp = string.Empty;
            foreach (ClickPassWord temClickPassWord in clickPassWordArray)
            {
                temp += temClickPassWord.num.ToString();
            }
            _passWord = temp;
        }

        /// <summary>
        /// Sets every displayed digit back to 0 but does not rebuild _passWord, which keeps
        /// whatever RefleshpassWord last produced.
        /// </summary>
        public void Reset()
        {
            int count = clickPassWordArray.Length;
            inputPWMiniGame.delayTime = .5f;
            inputPWMiniGame.remainTime = .5f;
            for (int i = 0; i < count; i++)
            {
                clickPassWordArray[i].num = 0;
                clickPassWordArray[i].Label.text = clickPassWordArray[i].num.ToString();
            }
        }

        void OnSuccess()
        {
            inputPWMiniGame.gameState = 1;
            inputPWMiniGame.OnSuccess(inputPWMiniGame.viewData);
        }
    }

    /// <summary>
    /// A single wheel holding its current digit in num, together with its label and background
    /// sprite.
    /// </summary>
    public class ClickPassWord : UIParent
    {
        public UILabel Label;
        public UISprite sprite;
        public byte num;
        public ClickPassWord(Transform parent)
            : base(parent)
        {
            Label = parent.FindChild("Label").GetComponent<UILabel>();
            // num is still its default 0 here, so a new wheel shows "0".
            Label.text = num.ToString();
            sprite = parent.FindChild("Sprite").GetComponent<UISprite>();
        }
    }
}
