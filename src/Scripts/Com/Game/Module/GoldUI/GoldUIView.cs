/*
 * Builds the three gold shop rows from the UIConst price and amount arrays, animates the panel out
 * of and back into the gold button on the common bar, and handles purchases. Each row transform is
 * renamed to its index so the one shared click handler can find that row's BuyData. A purchase
 * spends money, adds gold, saves, refreshes the common bar, shows floating text and reports
 * through GameCenterManager. When type is not -1 the purchase then closes the shop through the
 * controller and reopens help.
 */
using UnityEngine;
using SaveDataTools;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module.GameCenter;
using Scripts.Com.Game.Module.MainUI;
using Scripts.Com.Game.Module.SystemDialogUI;
using Scripts.Com.Game.Vo;

namespace Scripts.Com.Game.Module.GoldUI
{
    /// <summary>
    /// 金币商店：三行，用钻石买金币，价格与数量见UIConst.buyGoldCostArray/buyGoldNumArray
    /// </summary>
    public class GoldUIView : BuyBaseView
    {
        public BuyItem[] buyGoldItemArray;
        private HUDText hudText;
        /// <summary>
        /// Must not exceed the length of UIConst.buyGoldCostArray or buyGoldNumArray, or the number
        /// of BuyGoldItem children, or the indexing below throws.
        /// </summary>
        private int count = 3;

        public override void Initialize()
        {
            base.Initialize();
            buyDataArray = new BuyData[count];
            for (int i = 0; i < count; i++)
            {
                buyDataArray[i] = new BuyData();
                // Gold rows carry no item id; the row index alone identifies them.
                buyDataArray[i].Id = string.Empty;
                buyDataArray[i].price = UIConst.buyGoldCostArray[i];
                buyDataArray[i].num = UIConst.buyGoldNumArray[i];
            }
            transform.FindChild("AnchorCenter/Offset/Label").GetComponent<UILabel>().text = UIConst.BuyGoldTitle;
            buyGoldItemArray = new BuyItem[count];
            for (int i = 0; i < count; i++)
            {
                buyGoldItemArray[i] = new BuyItem(transform.FindChild("AnchorCenter/Offset/BuyList/BuyGoldItem" + i));
                UIEventListener.Get(buyGoldItemArray[i].Button).onClick += BuyButtonOnClick;
                buyGoldItemArray[i].Got.text = buyDataArray[i].num.ToString();
                buyGoldItemArray[i].CostLabel.text = buyDataArray[i].price.ToString();
                // The row is renamed to its index, for example "2", which BuyButtonOnClick parses
                // back from the clicked button's parent to pick buyDataArray[2].
                buyGoldItemArray[i].parent.name = i.ToString();
            }
            hudText = transform.FindChild("AnchorCenter/Offset/Hud").GetComponent<HUDText>();
        }

        public override void Show()
        {
            // Gets the gold button's position in screen pixels so the panel can animate from that
            // button.
            Vector3 pos = UICamera.currentCamera.WorldToScreenPoint(AppFacde.instance.GetControler<CommanUIControler>().baseView.Gold.Button.position);
            // Shifts the origin to the screen centre: on a 1280x720 screen a button at (1180, 680)
            // becomes (540, 320).
            pos = new Vector3(pos.x - (Screen.width >> 1), pos.y - (Screen.height >> 1), 0);
            // The button offset is the start and Vector3.zero the end of the show animation; Hide
            // passes the same two points in reverse order.
            showTransformAniamtion = new TransformAniamtion(showTextAsset, transform, pos, Vector3.zero);
            base.Show();
        }

        public override void Hide()
        {
            Vector3 pos = UICamera.currentCamera.WorldToScreenPoint(AppFacde.instance.GetControler<CommanUIControler>().baseView.Gold.Button.position);
            pos = new Vector3(pos.x - (Screen.width >> 1), pos.y - (Screen.height >> 1), 0);
            hideTransformAniamtion = new TransformAniamtion(hideTextAsset, transform, Vector3.zero, pos);
            base.Hide();
        }

        /// <summary>
        /// 钻石够则扣钻石加金币并保存；在关卡中打开的，买完回到提示购买
        /// </summary>
        public void BuyButtonOnClick(GameObject go)
        {
            // Relies on the button being a direct child of the row whose name Initialize set to
            // the index; any other parent name makes int.Parse throw.
            int index = int.Parse(go.transform.parent.name);
            // Equal amounts are enough: with 10 money and a price of 10 the purchase goes through
            // and leaves 0.
            if (MeVo.instance.money >= buyDataArray[index].price)
            {
                MeVo.instance.gold += buyDataArray[index].num;
                MeVo.instance.money -= buyDataArray[index].price;
                // Both changed totals are stored through the MeVo save handle before the common
                // bar is refreshed.
                GameData.Save<MeVoDataHandle>();
                AppFacde.instance.GetControler<CommanUIControler>().UpdateUI();
                hudText.Add(UIConst.BuySuccess + " " + UIConst.Gold + " + " + buyDataArray[index].num, Color.red, 0f);
                GameCenterManager.instance.Buy("购买金币", buyDataArray[index].num, buyDataArray[index].price);
                // With type -1 the shop stays open after a purchase; any other type closes it
                // through the controller's in-game close and opens help on the main UI.
                if (type != -1)
                {
                    ((IBuyBaseControler)controler).CloseInGame();
                    AppFacde.instance.GetControler<MainUIControler>().OpenHelp();
                }
            }
            else
            {
                // The dialog's first argument follows the same split: 0 when type is -1, otherwise
                // 2.
                AppFacde.instance.GetControler<SystemDialogUIControler>().OpenTextDialog(type == -1 ? 0 : 2, UIConst.tipsTitle, UIConst.diamondError);
            }
            // The click sound plays whether or not the purchase succeeded.
            SoundsMgr.instance.ClickPlay();
        }
    }
}
