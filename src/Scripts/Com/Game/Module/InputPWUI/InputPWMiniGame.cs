/*
 * Runs the password mini game in one of two input modes that share one target code. viewData.type
 * 1 uses the clickable digit wheels, and every other type uses the numeric keypad. The password
 * setter copies the target into both inputs, so Initialize sets it first and then prepares and
 * shows only the active mode. ReInitialize rebuilds the active mode and keeps the player's
 * progress. RelaseResource unloads the atlas textures that each input used.
 */
using UnityEngine;
using Scripts.Com.Game.Module.SelectLevelUI;
using Scripts.Com.Game.Module.TurnOverUI;

namespace Scripts.Com.Game.Module.InputPWUI
{
    public class InputPWMiniGame : MiniGameDelaySuccess
    {
        private string _password;


        public ClickPWList clickPWList;
        public SpriteInput spriteInput;

        public InputPWMiniGame(Transform parent, ViewData viewData)
            : base(parent, viewData)
        {
            clickPWList = new ClickPWList(parent.FindChild("AnchorCenter/Offset/ClickPassWordList"), this);
            spriteInput = new SpriteInput(parent.FindChild("AnchorCenter/Offset/SpriteInput"), this);
        }

        /// <summary>
        /// Setting the password keeps clickPWList.targetPassWord and spriteInput.passWord equal to
        /// it, so both modes check against the same code.
        /// </summary>
        public string password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                clickPWList.targetPassWord = value;
                spriteInput.passWord = value;
            }
        }

        public override void Initialize()
        {
            password = viewData.staticViewVo.num;
            if (viewData.type == 1)
            {
                // Reset after Initialize puts every wheel back to 0 on display.
                clickPWList.Initialize(password);
                clickPWList.Reset();
                clickPWList.SetActive(true);
                spriteInput.SetActive(false);
            }
            else
            {
                spriteInput.Reset();
                clickPWList.SetActive(false);
                spriteInput.SetActive(true);
                spriteInput.SetBG();
            }
        }

        public override void ReInitialize()
        {
            base.ReInitialize();
            timeOut = false;
            if (viewData.type == 1)
            {
                clickPWList.ReInitialize();
                clickPWList.SetActive(true);
                spriteInput.SetActive(false);
            }
            else
            {
                clickPWList.SetActive(false);
                spriteInput.SetActive(true);
                spriteInput.ReInitialize();
                spriteInput.SetBG();
            }
        }

        public override void RelaseResource()
        {
            Resources.UnloadAsset(spriteInput.bgSpriteList.sprite.atlas.texture);
            // The wheel array holds null slots until the wheels have been built, which is the case
            // when only the keypad mode was used, so the first slot is checked before its atlas is
            // read.
            if (clickPWList.clickPassWordArray!=null&&clickPWList.clickPassWordArray.Length>0&&clickPWList.clickPassWordArray[0]!=null)
            {
                Resources.UnloadAsset(clickPWList.clickPassWordArray[0].sprite.atlas.texture);
            }      
            Resources.UnloadUnusedAssets();
        }
    }
}
