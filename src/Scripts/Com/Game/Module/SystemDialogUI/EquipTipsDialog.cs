/*
 * Asks the player to confirm buying an equipment slot at a given price, then charges money or
 * gold, marks the equipment open and saves. OpenEquipTipsDialog stores the price, currency type,
 * equipment and slot index in fields that OnClick reads later, so it must run before either button
 * is pressed. Both buttons share OnClick, which tells them apart by GameObject name. After either
 * button it refreshes the common UI, plays the click sound and hides the dialog.
 */
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module.PackUI;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Vo;
using UnityEngine;

namespace Scripts.Com.Game.Module.SystemDialogUI
{
    public class EquipTipsDialog : UIParent
    {
        UISprite Icon;
        UILabel NumLabel;
        int type;
        int num;
        EquipData equipData;
        int index;
        public EquipTipsDialog(Transform parent)
            : base(parent)
        {
            UIEventListener.Get(parent.FindChild("CancleButton").gameObject).onClick += OnClick;
            UIEventListener.Get(parent.FindChild("ConfirmButton").gameObject).onClick += OnClick;
            parent.FindChild("ConfirmButton/Label").GetComponent<UILabel>().text = UIConst.buy;
            parent.FindChild("CancleButton/Label").GetComponent<UILabel>().text = UIConst.Cancle;
            Icon = parent.FindChild("Cost/Icon").GetComponent<UISprite>();
            NumLabel = parent.FindChild("Cost/NumLabel").GetComponent<UILabel>();
            parent.FindChild("Cost/DescribeLabel").GetComponent<UILabel>().text = UIConst.buyEquipTips;
        }

        public void OpenEquipTipsDialog(int type, int num, EquipData equipData, int index)
        {
            this.type = type;
            this.num = num;
            this.equipData = equipData;
            this.index = index;
            // Type 1 is paid from MeVo.money and shows the diamond icon; any other type is paid
            // from gold.
            Icon.spriteName = type == 1? "ResultSmallDiamond" : "ResultSmallGold";
            NumLabel.text = num.ToString();
            SetActive(true);
        }

        private void OnClick(GameObject go)
        {
            if (go.name == "ConfirmButton")
            {
                if (type == 1)
                {
                    if (MeVo.instance.money >= num)
                    {
                        MeVo.instance.money -= num;
                        // The bought slot becomes the pack's selection only when nothing is
                        // selected yet (selectIndex -1).
                        if (AppFacde.instance.GetControler<PackUIControler>().packProxy.selectIndex == -1)
                        {
                            AppFacde.instance.GetControler<PackUIControler>().packProxy.selectIndex = index;
                        }
                        equipData.isOpen = true;
                        AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();
                    }
                    else
                    {
                        // When there is too little money, the text dialog opens with an error, and
                        // it stays up after this dialog hides itself at the end of OnClick.
                        AppFacde.instance.GetControler<SystemDialogUIControler>().OpenTextDialog(ConsumeType.Other, UIConst.tipsTitle, UIConst.diamondError);
                    }
                }
                else
                {
                    // Example: num 300 with gold 500 leaves gold 200 and opens the slot; with gold
                    // 200 the gold error is shown and nothing is charged.
                    if (MeVo.instance.gold >= num)
                    {
                        MeVo.instance.gold -= num;
                        if (AppFacde.instance.GetControler<PackUIControler>().packProxy.selectIndex == -1)
                        {
                            AppFacde.instance.GetControler<PackUIControler>().packProxy.selectIndex = index;
                        }
                        equipData.isOpen = true;
                        AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();
                    }
                    else
                    {
                        AppFacde.instance.GetControler<SystemDialogUIControler>().OpenTextDialog(ConsumeType.Other, UIConst.tipsTitle, UIConst.goldError);
                    }
                }
                // Saving and the pack refresh run after either outcome of the balance check.
                SaveDataTools.GameData.Save<EquipDataHandle>();
                SaveDataTools.GameData.Save<MeVoDataHandle>();
                AppFacde.instance.GetControler<PackUIControler>().UpdateUI();
            }
            else
            {
                // Any other button name, including the CancleButton sent by
                // SystemDialogUIControler.CloseCallBack, only closes the dialog panel.
                AppFacde.instance.GetControler<SystemDialogUIControler>().CloseView();
            }
            AppFacde.instance.GetControler<CommanUIControler>().UpdateUI();
            SoundsMgr.instance.ClickPlay();
            SetActive(false);
        }
    }
}
