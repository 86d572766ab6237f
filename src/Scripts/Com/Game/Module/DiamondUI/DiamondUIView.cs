/*
 * Shows three diamond packs read from global config "5", and grants diamonds either straight away
 * in the desktop editor or after a payment callback. Each pack's parent object is renamed to its
 * index so one click handler can tell the buttons apart. Show and Hide animate the window out of
 * and back into the common UI's diamond button. Payment callbacks are registered per pack id in
 * Initialize and removed in Hide. A completed hide also unloads the pack icons' atlas texture.
 */
using UnityEngine;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.IO.DataSave;
using SaveDataTools;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module.GoldUI;
using Scripts.Com.Game.Module.GameCenter;
namespace Scripts.Com.Game.Module.DiamondUI
{
    /// <summary>
    /// 钻石窗口视图
    /// </summary>
    public class DiamondUIView : BuyBaseView
    {

        public BuyItem[] buyGoldItemArray;
        private HUDText hudText;
        /// <summary>
        /// Initialize requires at least this many entries in buyDataArray, otherwise it throws
        /// IndexOutOfRangeException.
        /// </summary>
        private int count = 3;
        public DiamondUIView():base()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            LoadBuyData("5");
            transform.FindChild("AnchorCenter/Offset/Label").GetComponent<UILabel>().text = UIConst.BuyDiamondTitle;
            buyGoldItemArray = new BuyItem[count];
            for (int i = 0; i < count; i++)
            {
                buyGoldItemArray[i] = new BuyItem(transform.FindChild("AnchorCenter/Offset/BuyList/BuyDiamondItem" + i));
                UIEventListener.Get(buyGoldItemArray[i].Button).onClick += BuyButtonOnClick;
                buyGoldItemArray[i].Got.text = buyDataArray[i].num.ToString();
                buyGoldItemArray[i].CostLabel.text = buyDataArray[i].price.ToString();
                // The click handler reads this name back with int.Parse to find which pack was
                // pressed.
                buyGoldItemArray[i].parent.name = i.ToString();

                PaymentManager.Register(buyDataArray[i].Id, OnPaySuccess);
            }
            hudText = transform.FindChild("AnchorCenter/Offset/Hud").GetComponent<HUDText>();
        }

        public override void Show()
        {
            Vector3 startPos = UICamera.currentCamera.WorldToScreenPoint(AppFacde.instance.GetControler<CommanUIControler>().baseView.Diamond.Button.position);
            // Turns screen pixels into coordinates centered on the screen. On a 1280x720 screen, a
            // button at (1200, 680) gives (560, 320, 0), and the window animates from there to
            // zero.
            startPos = new Vector3(startPos.x - Screen.width / 2, startPos.y - Screen.height / 2, 0);
            showTransformAniamtion = new TransformAniamtion(showTextAsset, transform, startPos, Vector3.zero);
            base.Show();
        }

        public override void Hide()
        {
            Vector3 endPos = UICamera.currentCamera.WorldToScreenPoint(AppFacde.instance.GetControler<CommanUIControler>().baseView.Diamond.Button.position);
            endPos = new Vector3(endPos.x - Screen.width / 2, endPos.y - Screen.height / 2, 0);
            hideTransformAniamtion = new TransformAniamtion(hideTextAsset, transform, Vector3.zero, endPos);
            base.Hide();
            // Unregisters every pack id. Because the registrations are only made in Initialize,
            // payment callbacks stop reaching this view from here on.
            for (int i = 0; i < count; i++)
            {
                PaymentManager.RemoveId(buyDataArray[i].Id);
            }
        }

        public override void HideInGame()
        {
            base.HideInGame();
        }

        protected override void OnAnimationComplete()
        {
            base.OnAnimationComplete();
            if (currentAnimationState == MyAnimationState.Hided)
            {
                RelaseTexture();
            }
        }

        private void RelaseTexture()
        {
            // Only the first item's icon atlas is unloaded.
            Resources.UnloadAsset(buyGoldItemArray[0].Icon.atlas.texture);
        }
        #region Event

        public void BuyButtonOnClick(GameObject go)
        {
            int index = int.Parse(go.transform.parent.name);
            Debug.Log("index " + index + " Clicked");
            // In the macOS or Windows editor the diamonds are granted, saved and shown at once,
            // with no payment request. On other platforms the grant waits for OnPaySuccess.
            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            {
                int curGetDiamond = buyDataArray[index].num;
                hudText.Add(UIConst.BuySuccess + " " + UIConst.Diamond + " + " + curGetDiamond, Color.red, 0);
                MeVo.instance.money += curGetDiamond;
                GameData.Save<MeVoDataHandle>();
                AppFacde.instance.GetControler<CommanUIControler>().UpdateUI();
            }
            else
            {
                PaymentManager.RequestPayment(buyDataArray[index].Id);
            }

            SoundsMgr.instance.ClickPlay();
        }


        /// <summary>
        /// An id not found in the three packs gives an empty BuyData, so num and price are 0 and no
        /// diamonds are added.
        /// </summary>
        public void OnPaySuccess(string id)
        {
            BuyData data = GetDiamondNumById(id);
            int curGetDiamond = data.num;
            hudText.Add(UIConst.BuySuccess + " " + UIConst.Diamond + " + " + curGetDiamond, Color.red, 0);
            MeVo.instance.money += curGetDiamond;
            // Reports the price and the diamonds granted to GameCenterManager before the balance
            // is saved.
            GameCenterManager.instance.Pay(data.price, 5, curGetDiamond);
            GameData.Save<MeVoDataHandle>();
            AppFacde.instance.GetControler<CommanUIControler>().UpdateUI();
        }

        /// <summary>
        /// Checks only the first three entries, matching the number of items built in Initialize.
        /// </summary>
        BuyData GetDiamondNumById(string id)
        {
            for (int i = 0; i < 3; i++)
                if (buyDataArray[i].Id == id)
                    return buyDataArray[i];
            return new BuyData();
        }
        #endregion
    }
}
