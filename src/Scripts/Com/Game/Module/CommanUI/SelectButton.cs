/*
 * A button whose background shows a sprite given at construction. The name is kept in spriteName
 * so that OnLeave can put it back on the background after something else has changed it.
 */
using UnityEngine;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Utils;

namespace Scripts.Com.Game.Module.CommanUI
{
    public class SelectButton : UIParent
    {
        private UISprite Background;
        private UISprite Icon;

        public string spriteName;

        public SelectButton(Transform parent, string spriteName)
            : base(parent)
        {
            // Both sprites are under Animation, so the prefab must contain these child paths.
            Background = parent.FindChild("Animation/Background").GetComponent<UISprite>();
            Icon = parent.FindChild("Animation/Icon").GetComponent<UISprite>();

            this.spriteName = spriteName;
            Background.spriteName = spriteName;
        }

        public void OnSelect()
        {
        }

        public void OnLeave()
        {
            Background.spriteName = spriteName;
        }

        
    }
}
