/*
 * Flies gold coins to the gold counter and credits them on arrival. StartNewAnimation spawns a
 * coin, adds its amount to the nightly total kept on MainUIControler, and queues a
 * GoldTransformAnimation that Update advances. When a coin lands, OnAnimationComplete adds its
 * gold to MeVo, saves, shows a "+N" HUD popup, refreshes the label and replays a short scale pulse
 * on it. Release settles coins still in flight by crediting their gold directly before clearing
 * the queue.
 */
using System.Collections.Generic;
using UnityEngine;
using Scripts.Com.Game.IO.DataSave;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Vo;

namespace Scripts.Com.Game.Module.MainUI
{
    public class GetGoldAnimation:UIParent
    {
        /// <summary>
        /// Coin tweens still in flight; Update advances them and removes each one once it reports
        /// Completed.
        /// </summary>
        private List<GoldTransformAnimation> getAniamtionList;

        private TextAsset nightGoldText;
        private GameObject prefabs;

        /// <summary>
        /// Local position of the Gold child, where every coin lands.
        /// </summary>
        private Vector3 targetPoint;
        private int count;
        private int index;

        private UILabel Label;
        private HUDText hudText;
        private TransformAniamtion transformAniamtionUp;
        public GetGoldAnimation(Transform parent)
            : base(parent)
        {
            getAniamtionList = new List<GoldTransformAnimation>();
            nightGoldText = ResMgr.instance.LocalLoad("JsonAnimation/NightGoldAinmation") as TextAsset;
            prefabs = ResMgr.instance.LocalLoad("UIPrefabs/MainUI/Gold") as GameObject;
            targetPoint = parent.FindChild("Gold").localPosition;
            Label = parent.FindChild("Label").GetComponent<UILabel>();
            hudText = parent.FindChild("HudText").GetComponent<HUDText>();
            UpdateUI();
            // Building this widget resets the shared nightly total to 0.
            currentNightGetGold = 0;
            transformAniamtionUp=new TransformAniamtion(Label.transform,GetAniamtionData());
        }

        /// <summary>
        /// The value is stored on MainUIControler rather than here, so other code can read the
        /// nightly total.
        /// </summary>
        int currentNightGetGold
        {
            get
            {
                return AppFacde.instance.GetControler<MainUIControler>().currentNightGetGold;
            }
            set
            { 
                AppFacde.instance.GetControler<MainUIControler>().currentNightGetGold = value;
            }
        }
        /// <summary>
        /// Scale keys for the label pulse: 1 at time 0, 1.15 at 0.1, and back to 1 at 0.15.
        /// </summary>
        TransformAniamtionData[] GetAniamtionData()
        {
            TransformAniamtionData[] temTransformAniamtionData = new TransformAniamtionData[3];
            temTransformAniamtionData[0] = new TransformAniamtionData("0", string.Empty, string.Empty, "1,1,1");
            temTransformAniamtionData[1] = new TransformAniamtionData("0.1", string.Empty, string.Empty, "1.15,1.15,1.15");
            temTransformAniamtionData[2] = new TransformAniamtionData("0.15", string.Empty, string.Empty, "1,1,1");
            return temTransformAniamtionData;
        }

        public void StartNewAnimation(Vector3 startPosition, int goldNum)
        {
            GameObject go = NGUITools.AddChild(parent, prefabs);
            // The start point is lowered by a full screen height before the tween is built.
            startPosition = new Vector3(startPosition.x, startPosition.y - Screen.height, startPosition.z);
            GoldTransformAnimation goldAnimation = new GoldTransformAnimation(nightGoldText, go.transform, startPosition, targetPoint);
            getAniamtionList.Add(goldAnimation);
            goldAnimation.goldNum = goldNum;
            goldAnimation.Play();
            goldAnimation.onComplete += OnAnimationComplete;

            // The nightly total counts the coin as soon as it launches, while MeVo.gold is only
            // credited when it lands.
            currentNightGetGold += goldNum;
        }

        void OnAnimationComplete(IAnimation iAnimation)
        {
            GoldTransformAnimation goldAnimation = iAnimation as GoldTransformAnimation;
            MeVo.instance.gold += goldAnimation.goldNum;
            hudText.Add("+" + goldAnimation.goldNum, Color.white, 0.1f);
            SaveDataTools.GameData.Save<MeVoDataHandle>();
            
            GameObject.Destroy(goldAnimation.tweenTarget.gameObject);
            UpdateUI();
            // Stop before Play restarts the pulse from its first key, even if an earlier coin's
            // pulse is still running.
            transformAniamtionUp.Stop();
            transformAniamtionUp.Play();
        }

        public void UpdateUI()
        {
            Label.text = MeVo.instance.gold.ToString();
        }

        public override void Update()
        {
            transformAniamtionUp.Update(Time.deltaTime);
            count = getAniamtionList.Count;
            index = 0;
            // index only advances when nothing is removed, because RemoveAt moves the next tween
            // into the current slot.
            while (index < count)
            {
                getAniamtionList[index].Update(Time.deltaTime);
                if (getAniamtionList[index].animState == AnimState.Completed)
                {
                    getAniamtionList.RemoveAt(index);
                    count--;
                }
                else
                {
                    index++;
                }
            }
           
            base.Update();
        }

        /// <summary>
        /// 界面销毁时调用：停止飞行中的金币并结算其金币
        /// </summary>
        public void Release()
        {
            count = getAniamtionList.Count;
            index = 0;
            while (index < count)
            {
                getAniamtionList[index].Stop();
                GameObject.Destroy(getAniamtionList[index].tweenTarget.gameObject);
                // Coins still flying are credited here because OnAnimationComplete will never run
                // for them.
                MeVo.instance.gold += getAniamtionList[index].goldNum;
                index++;
            }
            getAniamtionList.Clear();
            prefabs = null;
            nightGoldText = null;

            Instance<ResourcePositionManager>.instance.EnqueueLocation("UIPrefabs/MainUI/Gold");
            Instance<ResourcePositionManager>.instance.EnqueueLocation("JsonAnimation/NightGoldAinmation");
        }
    }

    /// <summary>
    /// Carries the amount of gold a coin is worth with its tween, so the completion handler knows
    /// how much to credit.
    /// </summary>
    public class GoldTransformAnimation : TransformAniamtion
    {
        public int goldNum;
        public GoldTransformAnimation(TextAsset textAsset, Transform tweenTarget)
            : base(textAsset, tweenTarget)
        { 
 
        }
        public GoldTransformAnimation(Transform tweenTarget, TransformAniamtionData[] transformAniamtionData)
            : base(tweenTarget, transformAniamtionData)
        { 
        }

        public GoldTransformAnimation(TextAsset textAsset, Transform tweenTarget, Vector3 startPosition, Vector3 targetPosition)
            : base(textAsset,tweenTarget,startPosition,targetPosition)
        {
        }
    }
}
