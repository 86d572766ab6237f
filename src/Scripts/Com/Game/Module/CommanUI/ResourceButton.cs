/*
 * Pairs the child named Button, wrapped as an animated button without a label, with the UILabel
 * found on the child named Label.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module.CommanUI
{
    public class ResourceButton : UIParent
    {
        public AnimatonButtonNoLabel Button;
        public UILabel Label;

        public ResourceButton(Transform parent)
            : base(parent)
        {
            Button = new AnimatonButtonNoLabel(parent.FindChild("Button"));
            Label = parent.FindChild("Label").GetComponent<UILabel>();
        }
    }
}
