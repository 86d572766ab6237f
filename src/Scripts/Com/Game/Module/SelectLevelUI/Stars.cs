/*
 * Wraps the three star sprites, Star0 to Star2, under a level entry and switches each between the
 * sprite names Star and Star1. SetStar takes one flag per star, and true picks Star. Clear sets
 * all three to Star1, the same result as SetStar(false, false, false).
 */
using UnityEngine;
using UIComman;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module.MainUI;
using Scripts.Com.Game.Module.SystemDialogUI;
using Com.Game.StaticVo;
using Scripts.Com.Game.Module.SelectChapterUI;
namespace Scripts.Com.Game.Module.SelectLevelUI
{
    public class Stars : UIParent
    {
        public UISprite[] startArray;

        public Stars(Transform parent)
            : base(parent)
        {
            // Fixed at three, because SetStar and Clear index 0 to 2 directly.
            startArray = new UISprite[3];
            for (int i = 0; i < 3; i++)
            {
                startArray[i] = parent.FindChild("Star" + i.ToString()).GetComponent<UISprite>();
            }
        }

        public void SetStar(bool star0, bool star1, bool star2)
        {
                startArray[0].spriteName = star0 ? "Star" : "Star1";
                startArray[1].spriteName = star1 ? "Star" : "Star1";
                startArray[2].spriteName = star2 ? "Star" : "Star1";
        }

        public void Clear()
        {
            startArray[0].spriteName = "Star1";
            startArray[1].spriteName = "Star1";
            startArray[2].spriteName = "Star1"; 
        }
    }
}
