/*
 * Holds the shared view behaviour for purchase windows. Initialize finds the return button, the
 * center panel and the background layer, and hooks both clickable parts to ReturnButtonOnClick.
 * ShowInGame and HideInGame form a pair: ShowInGame records the caller's type, recenters the panel
 * and turns the background on, and HideInGame undoes each of these. LoadBuyData fills buyDataArray
 * from a global config value for subclasses to read. ReturnButtonOnClick uses the recorded type to
 * decide which screen reappears, then asks the owning controller to close the in-game window.
 */
using UnityEngine;
using System;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module.ResultUI;
using Scripts.Com.Game.Module.MainUI;
using Com.Game.StaticVo.Manager;
namespace Scripts.Com.Game.Module
{
    public class BuyBaseView : BaseView
    {
        protected BuyData[] buyDataArray;
        GameObject ReturnButton;
        /// <summary>
        /// Set by ShowInGame and reset to -1 by HideInGame; ReturnButtonOnClick acts specially only
        /// on 2 and 0.
        /// </summary>
        protected int type = -1;

        public bool isMainUI = false;
        private Transform centerOffset;
        private Vector3 primePosition;
        private GameObject AnchorCenterBG;

        private GameObject BGCollider;
        public BuyBaseView()
            : base()
        {
        }

        /// <summary>
        /// Must run before ShowInGame or HideInGame, because those touch centerOffset,
        /// primePosition and AnchorCenterBG, which are only assigned here.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            ReturnButton = transform.FindChild("AnchorTopRight/Offset/ReturnButton").gameObject;
            UIEventListener.Get(ReturnButton).onClick += ReturnButtonOnClick;
            ReturnButton.SetActive(false);
            centerOffset = transform.FindChild("AnchorCenter/Offset");
            // Saved before any in-game show moves the panel to zero, so HideInGame can put it
            // back.
            primePosition = centerOffset.localPosition;
            AnchorCenterBG = transform.FindChild("AnchorCenterBG").gameObject;
            AnchorCenterBG.SetActive(false);
            BGCollider = AnchorCenterBG.transform.FindChild("Offset/Layer").gameObject;
            UIEventListener.Get(BGCollider).onClick += ReturnButtonOnClick;
        }

        /// <summary>
        /// Expects entries separated by ';' and fields by '|' in the order id, price, num, so
        /// "a|6|60;b|30|300" yields two entries. A non-numeric price or num throws FormatException,
        /// and an entry with fewer than three fields throws IndexOutOfRangeException.
        /// </summary>
        protected void LoadBuyData(string id)
        {
            string[] BuyDatas = BaseDataMgr.instance.GetGobalVo(id).value.Split(';');
            int count = BuyDatas.Length;
            buyDataArray = new BuyData[count];
            for (int i = 0; i < count; i++)
            {
                string[] txtString = BuyDatas[i].Split('|');
                BuyData buyData = new BuyData();
                buyData.Id = txtString[0];
                buyData.price = int.Parse(txtString[1]);
                buyData.num = int.Parse(txtString[2]);
                buyDataArray[i] = buyData;
            }
        }

        /// <summary>
        /// The cast requires the owning controller to implement IBuyBaseControler. It otherwise
        /// throws InvalidCastException after the other screen has already been opened.
        /// </summary>
        protected virtual void ReturnButtonOnClick(GameObject go)
        {
            if (type == 2)
            {
                AppFacde.instance.GetControler<ResultUIControler>().OpenView();
            }
            else if (type == 0)
            {
                AppFacde.instance.GetControler<MainUIControler>().OpenHelp();
            }
            ((IBuyBaseControler)controler).CloseInGame();
        }

        public virtual void HideInGame()
        {
            // Start and end are both zero, so the in-game hide animation plays in place rather
            // than flying to an icon.
            hideTransformAniamtion = new TransformAniamtion(hideTextAsset, transform, Vector3.zero, Vector3.zero);
            base.Hide();
            AnchorCenterBG.SetActive(false);
            isMainUI = false;
            centerOffset.localPosition = primePosition;
            type = -1;
        }
        /// <summary>
        /// The parameter shadows the field, so this.type is needed to store it.
        /// </summary>
        public virtual void ShowInGame(int type)
        {
            showTransformAniamtion = new TransformAniamtion(showTextAsset, transform, Vector3.zero, Vector3.zero);
            base.Show();
            AnchorCenterBG.SetActive(true);
            isMainUI = true;
            this.type = type;
            centerOffset.localPosition = Vector3.zero;
        }
        protected override void OnAnimationComplete()
        {
            base.OnAnimationComplete();
        }
    }

    public class BuyData
    {
        public string Id;
        public int price;
        public int num;
    }
}
