/*
 * Shows a background image by sprite name, and hides the sprite entirely when given a null or
 * empty name.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module.InputPWUI
{
    public class BGSpriteList : UIParent
    {
        public UISprite sprite;
        public BGSpriteList(Transform parent)
            : base(parent)
        {
            sprite = parent.FindChild("Sprite").GetComponent<UISprite>();
        }

        public void OpenNew(string messge)
        {
            // A null or empty name switches the sprite off instead of drawing a missing image.
            sprite.enabled = !string.IsNullOrEmpty(messge);
            sprite.spriteName = messge;
            sprite.MakePixelPerfect();
        }
    }
}
