/*
 * Wraps one shop row by finding its button, two labels and icon through fixed child names under
 * the given transform, so a view can fill in the row and hook up the button.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module.GoldUI
{
    /// <summary>
    /// 商店的一行：购买按钮、得到的数量、价格、图标
    /// </summary>
    public class BuyItem : UIParent
    {
        public GameObject Button;
        public UILabel Got;
        public UILabel CostLabel;
        public UISprite Icon;

        public BuyItem(Transform parent)
            : base(parent)
        {
            // Each lookup needs a child with exactly this name; FindChild gives null for a missing
            // child, and the member access on it then throws.
            Button = parent.FindChild("Button").gameObject;
            Got = parent.FindChild("Got").GetComponent<UILabel>();
            CostLabel = parent.FindChild("CostLabel").GetComponent<UILabel>();
            Icon = parent.FindChild("Icon").GetComponent<UISprite>();
        }
    }
}
