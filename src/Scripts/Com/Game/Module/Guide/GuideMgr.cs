/*
 * Runs a level's guide as a queue. Start collects every guide record whose card id matches; Excute
 * moves on only when the reported action has the current step's type and its target matches the
 * step content; Next takes the following step off the front and shows it. On each step the newbie
 * view's hint is closed and reopened, and AppMap.guideDisplayId is cleared and, for click steps,
 * set to the step's target.
 */
using System.Collections.Generic;
using Com.Game.StaticVo;
using Com.Game.StaticVo.Manager;
using Scripts.Com.Game.Module.NewbieUI;
using UnityBase.Com.Base.Display;

namespace Scripts.Com.Game.Module.Guide
{
    /// <summary>
    /// 新手引导：按顺序执行当前关卡的引导步骤，玩家完成当前步骤要求的操作后进入下一步
    /// </summary>
    public class GuideMgr
    {
        /// <summary>
        /// One shared instance; steps and current persist between levels until Start is called
        /// again.
        /// </summary>
        public static GuideMgr instance = new GuideMgr();

        /// <summary>
        /// Steps still to come, in the order GuideData().Values yields them, since nothing sorts
        /// them; Next removes from the front.
        /// </summary>
        private List<StaticGuideVo> steps = new List<StaticGuideVo>();

        /// <summary>
        /// The step on screen, or null before Start, when no record matched, or after the last step
        /// has finished.
        /// </summary>
        private StaticGuideVo current;

        /// <summary>
        /// 开始关卡cardId的引导
        /// </summary>
        public void Start(string cardId)
        {
            steps.Clear();
            foreach (object vo in BaseDataMgr.instance.GuideData().Values)
            {
                if (((StaticGuideVo)vo).cardId == cardId) steps.Add((StaticGuideVo)vo);
            }
            // Cleared so a step left over from an earlier level does not remain current when no
            // record matches this card.
            current = null;
            if (steps.Count > 0) Next();
        }

        /// <summary>
        /// 玩家做了一个操作，是当前步骤要求的操作时进入下一步
        /// </summary>
        public void Excute(GuideType type, string displayId = null, string usePropId = null, string openPropId = null,
            string mixProp1 = null, string mixProp2 = null, string lookPropId = null)
        {
            // Actions are ignored while no step is active or when their type differs from the
            // current step's.
            if (current == null || (GuideType)current.type != type) return;
            string content = current.content;
            // A type without a case below advances on the type match alone.
            switch (type)
            {
                case GuideType.ClickDisplay:
                    if (displayId != content) return;
                    break;
                case GuideType.UseProp:
                    if (usePropId != content) return;
                    break;
                case GuideType.OpenProp:
                    if (openPropId != content) return;
                    break;
                case GuideType.MixProp:
                    // Order does not matter: with content "a|b", both (a, b) and (b, a) match.
                    if (content != mixProp1 + "|" + mixProp2 && content != mixProp2 + "|" + mixProp1) return;
                    break;
                case GuideType.LookProp:
                    if (lookPropId != content) return;
                    break;
            }
            Next();
        }

        /// <summary>
        /// 关闭当前提示，显示下一步
        /// </summary>
        public void Next()
        {
            NewbieUIControler newbie = AppFacde.instance.GetControler<NewbieUIControler>();
            // The previous hint is closed first, so it disappears even when no steps remain.
            if (newbie.baseView != null) newbie.baseView.CloseGuide();
            // Cleared on every step so a display stays marked as the guide target only while its
            // step is current.
            AppMap.instance.guideDisplayId = null;
            if (steps.Count == 0)
            {
                current = null;
                return;
            }
            current = steps[0];
            steps.RemoveAt(0);
            if ((GuideType)current.type == GuideType.ClickDisplay)
            {
                AppMap.instance.guideDisplayId = current.content;
                BaseDisplay display = AppMap.instance.getDisplay(current.content);
                // If no display with that id exists yet, SetGuide is skipped, though
                // guideDisplayId is still set.
                if (display != null) AppMap.instance.SetGuide(display);
            }
            // The view is told only if it is already loaded; otherwise the step stays current with
            // no hint shown.
            if (newbie.baseView != null) newbie.baseView.OpenGuide((GuideType)current.type, current.content);
        }
    }
}
