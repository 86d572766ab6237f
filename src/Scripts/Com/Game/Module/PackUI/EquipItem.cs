/*
 * Builds one weapon cell of the pack list from a prefab instance and drives its buy and upgrade
 * button. The constructor binds the child widgets and hooks the button click. Update(EquipData)
 * fills the labels, picks the price and currency, and greys out locked weapons with the
 * black-and-white atlas and a disabled shader. ButtonOnClick re-reads the price, then either
 * spends diamonds (money) or gold on an upgrade or opens a purchase dialog for a locked weapon,
 * saves, and calls Update again. EquipButton, PieceCollect, Equip and AttributeDescribe wrap the
 * cell's sub-widgets, and PieceCollect draws one star per required piece.
 */
using UnityEngine;
using System;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module.GameCenter;
using Scripts.Com.Game.Module.SelectChapterUI;
using Scripts.Com.Game.Module.SystemDialogUI;

namespace Scripts.Com.Game.Module.PackUI
{
    /// <summary>
    /// 武器cell
    /// </summary>
    public class EquipItem : UIParent
    {
        /// <summary>
        /// 武器提示
        /// </summary>
        private UILabel TipLabel;
        /// <summary>
        /// 商品名称
        /// </summary>
        public UILabel Label;

        public AttributeDescribe attributeDescribe;
        public Equip equip;
        public EquipButton Button;
        public PieceCollect pieceCollect;
        public UISprite SelectSprite;

        /// <summary>
        /// 商品对应的武器
        /// </summary>
        private EquipData equipData;
        /// <summary>
        /// 货币类型，1代表钻石，2代表金币
        /// </summary>
        private int type;
        /// <summary>
        /// 商品价格
        /// </summary>
        private int price;

        public EquipItem(Transform parent)
            : base(parent)
        {
            TipLabel = parent.FindChild("TipLabel").GetComponent<UILabel>();
            TipLabel.text = Consts.UIConst.EquipTips;
            Label = parent.FindChild("Background/Label").GetComponent<UILabel>();
            attributeDescribe = new AttributeDescribe(parent.FindChild("AttributeDescribe"));
            equip = new Equip(parent.FindChild("Equip"));
            Button = new EquipButton(parent.FindChild("Button"));
            pieceCollect = new PieceCollect(parent.FindChild("PieceCollect"));
            // The clicked object is the Button child, so ButtonOnClick reaches the cell root
            // through go.transform.parent and parses its name, which EquipList sets to the item's
            // index.
            UIEventListener.Get(Button.parent).onClick += ButtonOnClick;
            SelectSprite = parent.FindChild("SelectSprite").GetComponent<UISprite>();
            // The highlight starts hidden; EquipList turns it on only for the cell at
            // PackProxy.selectIndex.
            SelectSprite.enabled = false;
            //防止武器丢失
            equip.EquipBG.enabled = false;
            equip.EquipBG.enabled = true;
           
        }

        /// <summary>
        /// 更新UI
        /// </summary>
        /// <param name="equipData"></param>
        public void Update(EquipData equipData)
        {
            // Kept so ButtonOnClick and the finalizer work on the data shown last; the finalizer
            // rebuilds the icon path from it.
            this.equipData = equipData;

            // The same "Textures/PropIcon/" + icon path is handed to ResourcePositionManager in
            // the finalizer.
            equip.EquipIcon.mainTexture = UnityLoader.Com.Loader.ResMgr.instance.LocalLoad("Textures/PropIcon/" + equipData.baseAttribute.icon) as Texture;
            equip.EquipDescribeLabel.text = equipData.baseAttribute.name;

            //更新武器数值
            attributeDescribe.Level.text = "Lv." + equipData.level;
            attributeDescribe.Damage.text = UIConst.Damage + ": " + equipData.baseAttribute.attack;
            attributeDescribe.Skill.text = UIConst.describe + ": " + equipData.baseAttribute.desc;
            attributeDescribe.CountLabel.text = UIConst.useTime + ": " + equipData.baseAttribute.useTimes;
            Button.SetType(equipData.isOpen);

            //是否显示碎片进度
            pieceCollect.SetActive(!equipData.isOpen);

            // An unlocked weapon with a non-empty upWeaponId shows its upgrade price, and a locked
            // one shows its buy price. An unlocked weapon at max level parses nothing, so type and
            // price keep their earlier values, but its button is hidden further down.
            if (equipData.isOpen)
            {
                //未满级
                if (!string.IsNullOrEmpty(equipData.baseAttribute.upWeaponId))
                {
                    // Currency code 1 shows the diamond icon; any other code shows the gold icon.
                    GotTypeAndPrice(equipData.baseAttribute.updatePrice);

                    //设置购买图标
                    Button.PayIcon.spriteName = type == 1 ? "ResultSmallDiamond" : "Gold";


                }
            }
            else
            {
                GotTypeAndPrice(equipData.baseAttribute.needPrice);
                //设置购买图标
                Button.PayIcon.spriteName = type == 1 ? "ResultSmallDiamond" : "Gold";
            }

            Button.PayIcon.MakePixelPerfect();
            // PauNum and PayIcon sit under LevelUpButton, so they are visible only while
            // SetType(true) keeps that button active.
            Button.PauNum.text = price.ToString();

            //灰化处理
            if (equipData.isOpen)
            {
                //还能升级
                Button.SetActive(!string.IsNullOrEmpty(equipData.baseAttribute.upWeaponId));
                

                // BWAtlas and CAtlas are static fields filled by the EquipList constructor, so an
                // EquipList must exist before any cell's Update runs.
                equip.EquipBG.atlas = EquipList.CAtlas;
                equip.EquipIcon.shader = Shader.Find("Unlit/Transparent Colored");
            }
            else
            {
                equip.EquipBG.atlas = EquipList.BWAtlas;
                equip.EquipIcon.shader = Shader.Find("Custom/MyDisableShaderNoNormal (AlphaClip)");
            }
            equip.EquipBG.MakePixelPerfect();
            // Clearing spriteName first makes the next assignment a change, so the sprite is
            // looked up again in the atlas just assigned.
            equip.EquipBG.spriteName = string.Empty;
            equip.EquipBG.spriteName = "EquipBG";
            //防止背景丢失
            equip.EquipBG.enabled = false;
            equip.EquipBG.enabled = true;


            // Called on every Update, but PieceCollect builds its stars only on the first call, so
            // the star count is fixed by the first EquipData shown.
            pieceCollect.SetPiece(equipData);
            Label.text = UIConst.WeaponTitle;
        }

        /// <summary>
        /// 购买按钮事件
        /// </summary>
        public void ButtonOnClick(GameObject go)
        {
            // Index of this cell in the list, from the root name EquipList gave it; it is passed
            // on to the purchase dialog.
            int index = int.Parse(go.transform.parent.name);

            //确定type与price
            if (equipData.isOpen)
            {
                // Uses the same "type|price" strings as Update: updatePrice when unlocked,
                // needPrice when locked.
                GotTypeAndPrice(equipData.baseAttribute.updatePrice);
            }
            else
            {
                GotTypeAndPrice(equipData.baseAttribute.needPrice);
            }

            //确定是否可以购买
            if (type == 1)
            {
                // Type 1 spends MeVo.money and any other type spends MeVo.gold. Example: money 120
                // and updatePrice "1|50" on an unlocked weapon leave money at 70 and raise the
                // level by one.
                if (MeVo.instance.money >= price)
                {

                    // Only an upgrade deducts the cost here. Buying a locked weapon deducts
                    // nothing in this method; it reports the purchase and opens the equip tips
                    // dialog with currency code 1, the price and the cell index.
                    if (equipData.isOpen)
                    {
                        //升级操作
                        MeVo.instance.money -= price;
                        equipData.LevelUp();
                        // Player data and equipment data are both saved, because the balance and
                        // the level changed together.
                        SaveDataTools.GameData.Save<MeVoDataHandle>();
                        SaveDataTools.GameData.Save<EquipDataHandle>();
                        GameCenterManager gm = GameCenterManager.instance;
                        // Reports a text naming the action and the equip id, with quantity 1 and
                        // the price.
                        gm.Buy("升级武器 EquipId=" + equipData.baseAttributeID, 1, price);

                    }
                    else
                    {
                        //购买操作
                        GameCenterManager gm = GameCenterManager.instance;
                        gm.Buy("购买武器 EquipId=" + equipData.baseAttributeID, 1, price);
                        AppFacde.instance.GetControler<SystemDialogUIControler>().OpenEquipTipsDialog(1, price, equipData, index);
                    }
                    SaveDataTools.GameData.Save<MeVoDataHandle>();
                    SaveDataTools.GameData.Save<EquipDataHandle>();
                }
                else
                {
                    // When diamonds fall short, an upgrade shows the diamond error text, while a
                    // purchase still opens the equip tips dialog with the price and index.
                    if (equipData.isOpen)
                    {
                        //如果是升级的钻石不够，直接弹出提示
                        AppFacde.instance.GetControler<SystemDialogUIControler>().OpenTextDialog(ConsumeType.Other, UIConst.tipsTitle, UIConst.diamondError);
                    }
                    else
                    {
                        AppFacde.instance.GetControler<SystemDialogUIControler>().OpenEquipTipsDialog(1, price, equipData, index);
                    }
                }

            }
            else
            {
                // Mirrors the diamond branch, except that a short balance always shows the gold
                // error text and the purchase dialog gets currency code 0.
                if (MeVo.instance.gold >= price)
                {
                    if (equipData.isOpen)
                    {
                        //升级操作
                        MeVo.instance.gold -= price;
                        equipData.LevelUp();
                        SaveDataTools.GameData.Save<MeVoDataHandle>();
                        SaveDataTools.GameData.Save<EquipDataHandle>();
                        GameCenterManager gm = GameCenterManager.instance;
                        gm.Buy("升级武器 EquipId=" + equipData.baseAttributeID, 1, price);
                    }
                    else
                    {
                        //购买操作
                        GameCenterManager gm = GameCenterManager.instance;
                        gm.Buy("购买武器 EquipId=" + equipData.baseAttributeID, 1, price);
                        AppFacde.instance.GetControler<SystemDialogUIControler>().OpenEquipTipsDialog(0, price, equipData, index);
                    }

                }
                else
                {
                    AppFacde.instance.GetControler<SystemDialogUIControler>().OpenTextDialog(ConsumeType.Other, UIConst.tipsTitle, UIConst.goldError);
                }

            }

            // Redraws this cell from the possibly changed data, so a level-up shows the new level
            // and, through upWeaponId, either the next price or a hidden button.
            Update(equipData);

            //升级可能会解锁商城商品，所以需要更新UI
            AppFacde.instance.GetControler<CommanUIControler>().UpdateUI();
        }
        /// <summary>
        /// 升级武器
        /// </summary>
        private void LevelUpEquip()
        {
        }

        /// <summary>
        /// 获取type和Price
        /// </summary>
        /// <param name="message"></param>
        private void GotTypeAndPrice(string message)
        {
            // Parses a "type|price" string: "2|300" gives type 2 (gold) and price 300. Fields
            // after the second are ignored, and fewer than two fields or non-integer text throws.
            string[] arr = message.Split('|');
            type = int.Parse(arr[0]);
            price = int.Parse(arr[1]);
        }

        /// <summary>
        /// When the object is collected, hands the icon path used in Update to
        /// ResourcePositionManager.
        /// </summary>
        ~EquipItem()
        {
            ResourcePositionManager.instance.EnqueueLocation("Textures/PropIcon/" + equipData.baseAttribute.icon);
        }
    }

    /// <summary>
    /// Holds two mutually exclusive buttons: BuyButton for locked weapons, and LevelUpButton, which
    /// carries the price label and currency icon, for unlocked ones.
    /// </summary>
    public class EquipButton : UIParent
    {
        public GameObject BuyButton;
        public GameObject LevelUpButton;
        public UILabel PauNum;
        public UISprite PayIcon;

        public EquipButton(Transform parent)
            : base(parent)
        {
            BuyButton = parent.FindChild("BuyButton").gameObject;
            BuyButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIConst.buy;
            LevelUpButton = parent.FindChild("LevelUpButton").gameObject;
            PauNum = LevelUpButton.transform.FindChild("PauNum").GetComponent<UILabel>();
            PayIcon = LevelUpButton.transform.FindChild("PayIcon").GetComponent<UISprite>();
        }

        /// <summary>
        /// 加载模式
        /// </summary>
        /// <param name="isOpen"></param>
        public void SetType(bool isOpen)
        {
            BuyButton.SetActive(!isOpen);
            LevelUpButton.SetActive(isOpen);
        }
    }

    /// <summary>
    /// 碎片集合
    /// </summary>
    public class PieceCollect : UIParent
    {
        /// <summary>
        /// 碎片星星icon的集合
        /// </summary>
        public Transform[] pieceStarArray;

        /// <summary>
        /// 星星预制体
        /// </summary>
        public GameObject prefabs;

        /// <summary>
        /// Overwritten by Initialize, which SetPiece always calls before reading this count.
        /// </summary>
        private int pieceStarCount = 2;

        public PieceCollect(Transform parent)
            : base(parent)
        {

            // Each instance loads the star prefab once; its finalizer hands the same path to
            // ResourcePositionManager.
            prefabs = UnityLoader.Com.Loader.ResMgr.instance.LocalLoad("UIPrefabs/PackUI/PieceStar") as GameObject;
        }
        private bool isInitialized = false;
        /// <summary>
        /// Static, so shared by every PieceCollect; startPosition is recomputed in each Initialize
        /// before it is used.
        /// </summary>
        private static Vector3 startPosition = new Vector3(0, 0, 0);
        private static Vector3 offset = new Vector3(12, 0, 0);
        /// <summary>
        /// 初始化该碎片集合
        /// </summary>
        /// <param name="needPieceNum"></param>
        private void Initialize(int needPieceNum)
        {
            // Runs once per instance, so later calls with a different count are ignored and the
            // layout follows the first needPieceNum.
            if (isInitialized)
            {
                return;
            }
            isInitialized = true;
            pieceStarCount = needPieceNum;
            pieceStarArray = new Transform[pieceStarCount];
            // Removes any children already under this node before the stars are added.
            UIComman.Clear(parent.transform, true);

            // Centres the row on the parent. With 3 stars the start is -(2/2)*12 = -12 on x,
            // giving stars at -12, 0 and 12; with 4 it is -18, giving -18, -6, 6 and 18. With 0 no
            // star is created.
            startPosition = -((pieceStarCount - 1) / 2f) * offset;

            for (int i = 0; i < pieceStarCount; i++)
            {
                pieceStarArray[i] = NGUITools.AddChild(parent.gameObject, prefabs).transform;
                pieceStarArray[i].name = "PieceStar" + i;
                pieceStarArray[i].localPosition = startPosition + i * offset;
            }
        }


        /// <summary>
        /// 设置碎片
        /// </summary>
        /// <param name="equipData"></param>
        public void SetPiece(EquipData equipData)
        {
            // The star count is the number of '|'-separated piece ids, so "a|b|c" gives 3; a null
            // or empty needPieces gives no stars.
            if (string.IsNullOrEmpty(equipData.baseAttribute.needPieces))
            {
                Initialize(0);
            }
            else
            {
                Initialize(equipData.baseAttribute.needPieces.Split('|').Length);
            }
            int pieceNum = equipData.GotPieceNum;
            
            for (int i = 0; i < pieceStarCount; i++)
            {
                // Lights the first GotPieceNum stars: with 2 owned of 3 needed, stars 0 and 1 are
                // lit and star 2 stays grey.
                SetSingleStar(pieceStarArray[i], pieceNum > i ? 1 : 0);
            }
        }

        /// <summary>
        /// 设置单个星星的碎片数(平铺形式)
        /// </summary>
        /// <param name="pieceNum"></param>
        private void SetSingleStar(Transform singleStar, int pieceNum)
        {
            // Each star has one child, piece0; pieceNum 1 gives it the Piece sprite and 0 gives it
            // StarBW.
            for (int i = 0; i < 1; i++)
            {
                if (pieceNum > i)
                {
                    singleStar.FindChild("piece" + i).GetComponent<UISprite>().spriteName = "Piece";
                }
                else
                {
                    singleStar.FindChild("piece" + i).GetComponent<UISprite>().spriteName = "StarBW";
                }
            }
        }

        /// <summary>
        /// Drops the prefab reference and hands its path to ResourcePositionManager when the object
        /// is collected.
        /// </summary>
        ~PieceCollect()
        {
            prefabs = null;
            ResourcePositionManager.instance.EnqueueLocation("UIPrefabs/PackUI/PieceStar");
            Debug.Log("~PieceCollect called! ");
        }
    }

    /// <summary>
    /// 武器显示
    /// </summary>
    public class Equip : UIParent
    {

        public UILabel EquipDescribeLabel;
        public UITexture EquipIcon;
        public UISprite EquipBG;
        public Equip(Transform parent)
            : base(parent)
        {
            EquipDescribeLabel = parent.FindChild("EquipDescribeLabel").GetComponent<UILabel>();
            EquipIcon = parent.FindChild("EquipIcon").GetComponent<UITexture>();
            EquipBG = parent.FindChild("EquipBG").GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// 属性描述
    /// </summary>
    public class AttributeDescribe : UIParent
    {
        /// <summary>
        /// 攻击力
        /// </summary>
        public UILabel Damage;
        public UILabel Level;
        public UILabel Skill;
        public UILabel CountLabel;
        public AttributeDescribe(Transform parent)
            : base(parent)
        {

            Damage = parent.FindChild("Damage").GetComponent<UILabel>();
            Level = parent.FindChild("Level").GetComponent<UILabel>();
            Skill = parent.FindChild("Skill").GetComponent<UILabel>();
            // Bound to the child named Count; EquipItem.Update writes the use count into it.
            CountLabel = parent.FindChild("Count").GetComponent<UILabel>();
        }

    }

}
