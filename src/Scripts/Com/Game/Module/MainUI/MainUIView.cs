/*
 * The main in-level panel. Initialize finds its children by fixed paths and builds helper objects
 * for the prop list, stars, gold animation, star effect and kill counter. Update ticks those
 * helpers every frame. Both buttons share OnClick, which branches on the clicked object's name.
 * Show picks night or day widgets from MeVo.isNight, and Hide resets the mini-games listed in
 * MainUIControler. The controller calls into this view and destroys it once its hide animation
 * ends.
 */
using UnityEngine;
using SaveDataTools;
using System.Collections;
using Scripts.Com.Game.Module.PropUI;
using UnityLoader.Com.Loader;
using System.Collections.Generic;
using Scripts.Com.Game.Module.SelectLevelUI;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.Module.NewbieUI;
using Scripts.Com.Game.Module.SystemDialogUI;
using UIComman;

namespace Scripts.Com.Game.Module.MainUI
{
    public class MainUIView : BaseView
    {
        /// <summary>
        /// The prop list actually built and used; propList returns it.
        /// </summary>
        NewbieGuidePropList newbieGuidePropList;
        PropList myPropList;
        Stars stars;
        /// <summary>
        /// Particle prefab loaded once in Initialize and instantiated each time a star lights up.
        /// MainUIControler sets it to null during teardown.
        /// </summary>
        public GameObject starEffect;




        UISprite ReturnButtonBG;
        TransformAniamtion hidePropAniamtion;
        public TextAsset hidePropTextAsset;
        TransformAniamtion hideButtonAniamtion;
        public TextAsset hideButtonTextAsset;
        public GetStarEffect getStarEffect;
        public TextAsset getStarTextAsset;
        public UIComman.VoidDelegate helpOnClick;
        public GameObject HelpButton;

        public GameObject Gold;
        private GetGoldAnimation getGoldAnimation;
        private KillNum killNum;

        /// <summary>
        /// Returns the guarded NewbieGuidePropList typed as its base PropList, so every caller goes
        /// through the guide checks.
        /// </summary>
        public PropList propList
        {
            get
            {
                return this.newbieGuidePropList;
            }
        }


        public override void Initialize()
        {
            base.Initialize();
            // FindChild returns null for a path that no longer exists in the prefab, and the
            // following call then throws. Every path below must therefore match the prefab
            // hierarchy.
            newbieGuidePropList = new NewbieGuidePropList(transform.FindChild("AnchorBottomLeft/Offset/PropList"));
            newbieGuidePropList.enabled = true;
            HelpButton = transform.FindChild("AnchorBottomRight/Offset/HelpButton").gameObject;
            // Both buttons feed OnClick, which tells them apart by GameObject name. Renaming
            // either object breaks the dispatch.
            UIEventListener.Get(HelpButton).onClick += OnClick;
            Gold = transform.FindChild("AnchorTopLeft/Offset/Gold").gameObject;
            getGoldAnimation = new GetGoldAnimation(Gold.transform);
            getGoldAnimation.SetActive(false);
            UIEventListener.Get(transform.FindChild("AnchorBottomRight/Offset/ReturnButton").gameObject).onClick += OnClick;
            stars = new Stars(transform.FindChild("AnchorTopLeft/Offset/Stars"));
            starEffect = ResMgr.instance.LocalLoad("Particles/Boom/Boom") as GameObject;
            ReturnButtonBG = transform.FindChild("AnchorBottomRight/Offset/ReturnButton/Background").GetComponent<UISprite>();
            getStarEffect = new GetStarEffect(transform.FindChild("AnchorCenter/Offset/GetStarEffect"));
            getStarEffect.textAsset = getStarTextAsset;
            // The gold animation and star effect start hidden; Show decides later what is visible.
            getStarEffect.SetActive(false);
            killNum = new KillNum(transform.FindChild("AnchorTopLeft/Offset/KillNum"));
            Debug.Log(transform.InverseTransformPoint(getStarEffect.Star.transform.position));
        }

		public void AddKillNum (int currentNum)
		{
			killNum.SetNum (currentNum);
		}

		public void StartGetGoldAniamtion (Vector3 startPosition, int goldNum)
		{
			getGoldAnimation.StartNewAnimation (startPosition, goldNum);
		}

        /// <summary>
        /// The effect plays at once, and the star icons update after 0.8 seconds. star is 1-based:
        /// star 3 places the particle at startArray[2].
        /// </summary>
        public void LightUpStar(int star)
        {
            getStarEffect.PlayAniamtion();
            StartCoroutine(LightUPEffect(0.8f, star));
        }

        public IEnumerator LightUPEffect(float time, int star)
        {
            yield return new WaitForSeconds(time);
            // All three stars are refreshed from MeVo, not only the one passed in.
            stars.SetStar(MeVo.instance.star1, MeVo.instance.star2, MeVo.instance.star3);
            Transform effect = NGUITools.AddChild(stars.parent, starEffect).transform;
            effect.gameObject.layer = LayerMask.NameToLayer("UI");
            effect.localPosition = stars.startArray[star - 1].transform.localPosition;
        }

        /// <summary>
        /// MakePixelPerfect resizes the sprite to the new sprite's native size, because the two
        /// sprites may differ in size.
        /// </summary>
        public void SetReturnSprite(bool isInTwoCamera)
        {
            if (isInTwoCamera)
            {
                ReturnButtonBG.spriteName = "x_mark";
            }
            else
            {
                ReturnButtonBG.spriteName = "Return";
            }
            ReturnButtonBG.MakePixelPerfect();
        }

        /// <summary>
        /// MainUIControler.CloseCallBack also calls this with a temporary object. The click sound
        /// plays for every call, even for names that match neither branch.
        /// </summary>
        public void OnClick(GameObject go)
        {
            if (go.name == "ReturnButton")
            {
                if (CameraMgr.instance.isInTwoCamera)
                {
                    CameraMgr.instance.BackOneCamera();
                }
                else
                {
                    AppFacde.instance.GetControler<SystemDialogUIControler>().OpenExitDialog();
                    CameraMgr.instance.obscureTexture.enabled = true;
                }
            }
            else if (go.name == "HelpButton")
            {
                OpenHelp();
                if (helpOnClick != null)
                {
                    helpOnClick();
                }
                 
            }
            SoundsMgr.instance.ClickPlay();
        }

        /// <summary>
        /// Night always shows the night tips. In daytime, already-obtained tips show the card's
        /// tipsContent. Otherwise tipsCost is read as "type|cost": "1|20" opens an unlock dialog
        /// for 20 gold, and any other type means power. A non-integer part throws FormatException,
        /// and a missing '|' throws IndexOutOfRangeException.
        /// </summary>
        public void OpenHelp()
        {
            if (MeVo.instance.isNight)
            {
                AppFacde.instance.GetControler<SystemDialogUIControler>().OpenHelpDialog(ConsumeType.Other, UIConst.HelpTitle, UIConst.nightTips);
                return;
            }
            if (AppFacde.instance.GetControler<SelectLevelUIControler>().selectLevelData.hasGetTips)
            {
                AppFacde.instance.GetControler<SystemDialogUIControler>().OpenHelpDialog(ConsumeType.Other, UIConst.HelpTitle, MeVo.instance.curCardVo.tipsContent);
            }
            else
            {
				int cost = 0;
                if (!string.IsNullOrEmpty(MeVo.instance.curCardVo.tipsCost))
                {
                    string[] array = MeVo.instance.curCardVo.tipsCost.Split('|');
                    int type = int.Parse(array[0]);
                    cost = int.Parse(array[1]);

                    AppFacde.instance.GetControler<SystemDialogUIControler>().OpenUnLockDialog(0, type == 1 ? UnLockType.Gold : UnLockType.Power, cost);

                }
                else
                {
                    // Free tips are marked as obtained and saved, and the recursive call then
                    // takes the hasGetTips branch, so it recurses only once.
                    AppFacde.instance.GetControler<SelectLevelUIControler>().selectLevelData.hasGetTips = true;
                    GameData.Save<ChapterDataHandle>();
                    OpenHelp();
                }

            }
        }

        public override void Show()
        {
            base.Show();
            AppFacde.instance.GetControler<NewbieUIControler>().OpenView();
            // The gold animation and kill counter are shown only at night, and the stars only by
            // day.
            getGoldAnimation.SetActive(MeVo.instance.isNight);
            stars.SetActive(!MeVo.instance.isNight);
            killNum.SetActive (MeVo.instance.isNight);
        }

        public override void Hide()
        {
            base.Hide();
            // This is the controller's own list object, so the Clear below also empties
            // MainUIControler.openedList.
            List<IMiniGameControler> openedList = AppFacde.instance.GetControler<MainUIControler>().openedList;
            int count = openedList.Count;
            for (int i = 0; i < count; i++)
            {
                openedList[i].Reset();
            }
            openedList.Clear();
            newbieGuidePropList.UnLoadAllLoadedTexture();
        }

        public void ClearData()
        {
            propList.Clear();
            stars.Clear();
            getStarEffect.StopAnimation();
        }

        public void HideProp()
        {
            // Each call builds a new animation on the bottom-left group and replaces any one still
            // playing. ShowProp uses the same data with Reversed().
            hidePropAniamtion = new TransformAniamtion(hidePropTextAsset, transform.FindChild("AnchorBottomLeft/Offset"));
            hidePropAniamtion.Play();
        }

        public void ShowProp()
        {
            hidePropAniamtion = new TransformAniamtion(hidePropTextAsset, transform.FindChild("AnchorBottomLeft/Offset"));
            hidePropAniamtion.Reversed();
            hidePropAniamtion.Play();
        }

        public void HideButton()
        {
            hideButtonAniamtion = new TransformAniamtion(hideButtonTextAsset, transform.FindChild("AnchorBottomRight/Offset"));
            hideButtonAniamtion.Play();
        }

        public void ShowButton()
        {
            hideButtonAniamtion = new TransformAniamtion(hideButtonTextAsset, transform.FindChild("AnchorBottomRight/Offset"));
            hideButtonAniamtion.Reversed();
            hideButtonAniamtion.Play();
        }

        /// <summary>
        /// Acts only when a button animation exists and reports hasReversed false. ShowButton's
        /// instance has had Reversed() called on it. In that case both the props and the buttons
        /// are shown again.
        /// </summary>
        public void ShowByCondition()
        {
            if (hideButtonAniamtion != null && hideButtonAniamtion.hasReversed == false)
            {
                ShowProp();
                ShowButton();
            }
        }

        /// <summary>
        /// The transform animations advance only through these calls, using the frame's
        /// Time.deltaTime. The other helpers are ticked here as well.
        /// </summary>
        public void Update()
        {
            if (hidePropAniamtion != null)
            {
                hidePropAniamtion.Update(Time.deltaTime);
            }

            if (hideButtonAniamtion != null)
            {
                hideButtonAniamtion.Update(Time.deltaTime);
            }
            getStarEffect.Update();
            getGoldAnimation.Update();
            killNum.Update();
            base.Update();
        }

        /// <summary>
        /// Unity calls this when the view's GameObject is destroyed, for example from
        /// MainUIControler.OnAnimationComplete.
        /// </summary>
        void OnDestroy()
        {
            getGoldAnimation.Release();
        }
    }
}
