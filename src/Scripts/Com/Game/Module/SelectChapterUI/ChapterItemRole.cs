/*
 * Wraps one chapter's role prefab instance and exposes its child "Sprite" so the chapter list can
 * change the icon shown.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module.SelectChapterUI
{
    public class ChapterItemRole:UIParent
    {
        public UISprite sprite;
        public ChapterItemRole(Transform parent)
            : base(parent)
        {
            sprite = parent.FindChild("Sprite").GetComponent<UISprite>();
        }
    }
}
