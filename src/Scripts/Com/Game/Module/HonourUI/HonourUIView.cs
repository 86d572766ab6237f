/*
 * Drives the honour panel's show and hide transitions and the flying gold or diamond effects that
 * pay out rewards. Show and Hide build a tween between the centre of the screen and the Honour
 * button on the common UI panel. While that tween runs, the item list's arrows are turned off.
 * OnAnimationComplete turns them back on after a show. PlayGetAwardAnimation credits and saves the
 * reward at once, and then launches an effect sprite that this view's Update advances until
 * OnAwardAnimationComplete destroys it and refreshes the common UI.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Scripts.Com.Game.IO.DataSave;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.Module.MainUI;
using Scripts.Com.Game.Module.CommanUI;


namespace Scripts.Com.Game.Module.HonourUI
{
    public class HonourUIView : BaseView
    {

        public HonourItemList honourItemList;

        /// <summary>
        /// Reward effect tweens still in flight; Update advances them and drops each one once it
        /// reports Completed.
        /// </summary>
        List<TransformAniamtion> transformAnimationList;

        private GameObject HonourEffectPrefab;
        public override void Initialize()
        {
            base.Initialize();
            honourItemList = new HonourItemList(transform.FindChild("AnchorCenter/Offset/MyDragPanel/HonourItemList"));
            HonourEffectPrefab = ResMgr.instance.LocalLoad("UIPrefabs/HonourUI/HonourEffectPrefab") as GameObject;
            transformAnimationList = new List<TransformAniamtion>();
        }

        public override void Hide()
        {
            // WorldToScreenPoint gives pixels from the bottom-left corner, and subtracting half
            // the screen size makes them relative to the centre, the space the panel tweens in.
            // For example, on a 1280x720 screen a button at (100, 650) becomes (-540, 290).
            Vector3 position = UICamera.currentCamera.WorldToScreenPoint(AppFacde.instance.GetControler<CommanUIControler>().baseView.Honour.position);
            position = new Vector3(position.x - (Screen.width >> 1), position.y - (Screen.height >> 1), 0);
            // Hiding shrinks the panel from the centre back toward the Honour button, the reverse
            // of Show.
            hideTransformAniamtion = new TransformAniamtion(hideTextAsset, this.transform, Vector3.zero, position);
            base.Hide();
            honourItemList.HideNoneSelected();

            // The texture of the first item's completion button atlas is released on every hide,
            // so honourItemArray must hold at least one item.
            Resources.UnloadAsset(honourItemList.honourItemArray[0].ComplateButton.transform.FindChild("Background").GetComponent<UISprite>().atlas.texture);
        }

        public override void Show()
        {
            Vector3 position = UICamera.currentCamera.WorldToScreenPoint(AppFacde.instance.GetControler<CommanUIControler>().baseView.Honour.position);
            position = new Vector3(position.x - (Screen.width >> 1), position.y - (Screen.height >> 1), 0);
            // The panel flies out from the Honour button to the centre.
            showTransformAniamtion = new TransformAniamtion(showTextAsset, this.transform, position, Vector3.zero);
            base.Show();
            honourItemList.HideNoneSelected();
            // Arrows stay off during the opening tween; OnAnimationComplete turns them back on
            // once the state is Showed.
            honourItemList.ArrowLeftSP.enabled = false;
            honourItemList.ArrowRightSP.enabled = false;
            honourItemList.enableArrowAni = false;
        }

        void Update()
        {
            base.Update();
            honourItemList.Update();
            int count = transformAnimationList.Count;
            for (int i = 0; i < count; i++)
            {
                transformAnimationList[i].Update(Time.deltaTime);
                if (transformAnimationList[i].animState == AnimState.Completed)
                {
                    transformAnimationList.Remove(transformAnimationList[i]);
                    count--;
                    i--;
                }
            }
        }

        /// <summary>
        /// A type of 0 pays gold, and any other value pays diamonds into money. The two positions
        /// form a two-key tween lasting 0.6, and the tween is added to transformAnimationList so
        /// that Update drives it.
        /// </summary>
        public void PlayGetAwardAnimation(int type, Vector3 startPoint, Vector3 endPoint, int rewardCount)
        {
            GameObject effect = NGUITools.AddChild(gameObject, HonourEffectPrefab);
            TransformAniamtionData[] animationData = new TransformAniamtionData[2];

            effect.GetComponent<UISprite>().spriteName = type == 0 ? "GoldNoLize" : "Diamond";
            effect.GetComponent<UISprite>().MakePixelPerfect();

            // Invariant culture keeps "." as the decimal mark, so the comma-separated x,y,z key
            // cannot be misread under locales that write decimals with commas.
            string data = startPoint.x.ToString(CultureInfo.InvariantCulture) + "," + startPoint.y.ToString(CultureInfo.InvariantCulture) + "," + startPoint.z.ToString(CultureInfo.InvariantCulture);
            animationData[0] = new TransformAniamtionData("0", data, string.Empty, string.Empty);
            data = endPoint.x.ToString(CultureInfo.InvariantCulture) + "," + endPoint.y.ToString(CultureInfo.InvariantCulture) + "," + endPoint.z.ToString(CultureInfo.InvariantCulture);

            animationData[1] = new TransformAniamtionData("0.6", data, string.Empty, string.Empty);

            TransformAniamtion ani = new TransformAniamtion(effect.transform, animationData);
            ani.Play();
            // Subscribing after Play still catches completion, because the tween only advances in
            // Update.
            ani.onComplete += OnAwardAnimationComplete;

            // The reward is credited and saved immediately rather than on arrival, so closing the
            // panel mid-flight loses nothing. The effect is only visual.
            if (type == 0)
            {
                MeVo.instance.gold += rewardCount;
            }
            else
            {
                MeVo.instance.money += rewardCount;
            }
            SaveDataTools.GameData.Save<HonourDataHandle>();
            SaveDataTools.GameData.Save<MeVoDataHandle>();
            transformAnimationList.Add(ani);
        }

        /// <summary>
        /// Destroys the finished effect sprite and drops the tween's references to it and to its
        /// key data. It then redraws the common UI so the shown totals match the credited amount.
        /// </summary>
        void OnAwardAnimationComplete(IAnimation iAnimation)
        {
            TransformAniamtion ta = iAnimation as TransformAniamtion;
            GameObject.Destroy(ta.tweenTarget.gameObject);
            ta.tweenTarget = null;
            ta.dataArray = null;

            AppFacde.instance.GetControler<CommanUIControler>().baseView.UpdateUI();
        }

        protected override void OnAnimationComplete()
        {
            base.OnAnimationComplete();
            // Only a completed show reveals every item and re-enables the arrows; a completed hide
            // leaves them as Hide set them.
            if (currentAnimationState == MyAnimationState.Showed)
            {
                honourItemList.ShowAll();
                honourItemList.ArrowLeftSP.enabled = true;
                honourItemList.ArrowRightSP.enabled = true;
                honourItemList.enableArrowAni = true;
            }
        }
    }
}
