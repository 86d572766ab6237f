/*
 * Wraps one indicator dot whose PointSelect child sprite is shown while the dot is selected; new
 * dots start unselected.
 */
using UnityEngine;
using Com.Game;

namespace Scripts.Com.Game.Module.SettingUI
{
    public class Point : UIParent
    {
        public UISprite selectSprite;
        public Point(Transform parent)
            : base(parent)
        {
            selectSprite = parent.FindChild("PointSelect").GetComponent<UISprite>();
            OnLeave();
        }

        public void OnSelect()
        {
            this.selectSprite.enabled = true;
        }

        public void OnLeave()
        {
            this.selectSprite.enabled = false;
        }
    }
}
