/*
 * Places the guide hand over its target and loops the hand animation. SetPosition puts it on a
 * prop-bar item or any GameObject. MixSetPosition stores two prop positions, after which Update
 * slides the hand from the first to the second once per second and jumps back at the end of each
 * cycle. Update has to be called every frame for both the slide and the animation restart.
 */
using Scripts.Com.Game.Module.MainUI;
using UnityEngine;

namespace Scripts.Com.Game.Module.NewbieUI
{
    /// <summary>
    /// 新手引导的手势提示：手指停在要操作的道具或按钮上，拖拽提示时在两个道具间来回移动
    /// </summary>
    public class NewbieItem : UIParent
    {
        /// <summary>
        /// 手指动画
        /// </summary>
        public static TextAsset handAnimationText;

        /// <summary>
        /// Holds the label and is the transform the hand animation plays on.
        /// </summary>
        public GameObject Hint;
        private UILabel label;
        private TransformAniamtion handAnimation;
        private bool isMix;
        private Vector3 mixFrom;
        private Vector3 mixTo;
        private float mixTime;
        /// <summary>
        /// Length of one slide from the first prop to the second, in the units of Time.deltaTime.
        /// </summary>
        private const float MixDuration = 1f;

        public NewbieItem(Transform parent)
            : base(parent)
        {
            Hint = parent.FindChild("Hint").gameObject;
            label = parent.FindChild("Hint/Label").GetComponent<UILabel>();
        }

        /// <summary>
        /// 手势文字：单击、双击、拖拽、长按
        /// </summary>
        public void SetSprite(string text)
        {
            label.text = text;
        }

        /// <summary>
        /// 停在道具栏的道具上，mode：0单击，1双击，2长按
        /// </summary>
        public void SetPosition(string propId, int mode)
        {
            // Stops any running drag slide before placing the hand.
            isMix = false;
            UIParent item = AppFacde.instance.GetControler<MainUIControler>().baseView.propList.FindItemById(propId);
            // If the prop is not on the bar, the hand stays where it was.
            if (item != null) MoveTo(item.position);
        }

        public void SetPosition(GameObject target, bool noScale)
        {
            isMix = false;
            MoveTo(target.transform.position);
        }

        /// <summary>
        /// 拖拽提示，content为"道具1|道具2"
        /// </summary>
        public void MixSetPosition(string content)
        {
            // content must contain '|'; otherwise ids[1] is out of range.
            string[] ids = content.Split('|');
            PropList propList = AppFacde.instance.GetControler<MainUIControler>().baseView.propList;
            UIParent from = propList.FindItemById(ids[0]);
            UIParent to = propList.FindItemById(ids[1]);
            // If either prop is missing, the previous position and mode are left as they were.
            if (from == null || to == null) return;
            isMix = true;
            mixFrom = from.position;
            mixTo = to.position;
            // Each new drag hint starts its cycle at the first prop.
            mixTime = 0;
            MoveTo(mixFrom);
        }

        private void MoveTo(Vector3 position)
        {
            parent.transform.position = position;
            // Without an animation asset the hint only moves and no animation is created.
            if (handAnimationText == null) return;
            // Each move replaces any running animation with a fresh one.
            handAnimation = new TransformAniamtion(handAnimationText, Hint.transform);
            handAnimation.Play();
        }

        public override void Update()
        {
            if (isMix)
            {
                // Keeps the elapsed time within [0, MixDuration): 0.9 plus a 0.2 frame gives 0.1,
                // so the hand jumps back near the first prop.
                mixTime = (mixTime + Time.deltaTime) % MixDuration;
                // The fraction of the cycle picks the point between the two props; 0.5 is halfway.
                parent.transform.position = Vector3.Lerp(mixFrom, mixTo, mixTime / MixDuration);
            }
            if (handAnimation == null) return;
            handAnimation.Update(Time.deltaTime);
            // Restarting on completion makes the hand animation loop.
            if (handAnimation.animState == AnimState.Completed) handAnimation.Play();
        }
    }
}
