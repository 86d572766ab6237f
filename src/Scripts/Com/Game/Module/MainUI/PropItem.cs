/*
 * One slot in the bottom prop list. The constructor finds the icon texture, selection frame, grid
 * background and two labels under the given transform, then hides the frame and the name label.
 * Update redraws the slot from a PropData, OnSelect and OnLeave toggle the frame, and SetOnDrag
 * changes draw depths.
 */
using UnityEngine;
using UnityLoader.Com.Loader;

namespace Scripts.Com.Game.Module.MainUI
{
    public class PropItem : UIParent
    {
        private UITexture Background;
        private UISprite SelectSprite;
        private UISprite GridBackground;
        private UILabel PropName;
        private UILabel RamainCount;

        public PropItem(Transform parent)
            : base(parent)
        {
            Background = parent.FindChild("Background").GetComponent<UITexture>();
            SelectSprite = parent.FindChild("SelectSprite").GetComponent<UISprite>();
            GridBackground = parent.FindChild("GridBackground").GetComponent<UISprite>();
            SelectSprite.enabled = false;
            PropName = parent.FindChild("PropName").GetComponent<UILabel>();
            RamainCount = parent.FindChild("RamainCount").GetComponent<UILabel>();
            PropName.enabled = false;
        }

        public void Update(PropData propData)
        {
            // The icon path is built from the prop's icon field. When nothing loads, mainTexture
            // is null and the name label is shown in place of the icon below.
            Background.mainTexture = ResMgr.instance.LocalLoad("Textures/PropIcon/" + propData.baseAttribute.icon) as Texture;
            // Only type 1 props show a remaining count, equal to useTimes minus curentUseTimes.
            // For example, 3 - 1 shows "2", while 3 - 3 and any negative result show nothing. All
            // other types leave the count blank.
            if (propData.baseAttribute.type == 1)
            {
                int ramainCount = propData.baseAttribute.useTimes - propData.curentUseTimes;
                if (ramainCount <= 0)
                {
                    RamainCount.text = string.Empty;
                }
                else
                {
                    RamainCount.text = ramainCount.ToString();
                }
            }
            else
            {
                RamainCount.text = string.Empty;
            }

            if (Background.mainTexture == null)
            {
                PropName.text = propData.baseAttribute.name;
                PropName.enabled = true;
            }
            else
            {
                PropName.enabled = false;
            }
        }

        public void OnSelect()
        {
            SelectSprite.enabled = true;
        }

        public void OnLeave()
        {
            SelectSprite.enabled = false;
        }

        public void SetOnDrag(bool isDrag)
        {
            // Dragging raises each layer by 14 (11→25, 13→27, 15→29). This keeps grid below frame
            // below icon, and puts the dragged slot above resting slots.
            if (isDrag)
            {
                GridBackground.depth = 25;
                SelectSprite.depth = 27;
                Background.depth = 29;
            }
            else
            {
                GridBackground.depth = 11;
                SelectSprite.depth = 13;
                Background.depth = 15;
            }
        }
    }
}
