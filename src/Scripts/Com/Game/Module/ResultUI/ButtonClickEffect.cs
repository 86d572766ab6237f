/*
 * Swaps a button's Background sprite while the button is held down and restores it on release.
 */
using UnityEngine;
using UnityEngine;

namespace Scripts.Com.Game.Module.ResultUI
{
    public class ButtonClickEffect : MonoBehaviour
    {


        public string clickedSpriteName;

        public string spriteName;


        UISprite sprite;
        public void Start()
        {
            sprite = transform.FindChild("Background").GetComponent<UISprite>();

            // With no spriteName set, the current sprite becomes the normal one and "Selected" is
            // appended for the pressed one, so "Ok" gives "OkSelected". A preset spriteName keeps
            // clickedSpriteName as given.
            if (string.IsNullOrEmpty(spriteName))
            {
                spriteName = sprite.spriteName;
                clickedSpriteName = spriteName + "Selected";
            }

        }

        void OnPress(bool press)
        {
            if (press)
            {
                sprite.spriteName = clickedSpriteName;
            }
            else
            {
                sprite.spriteName = spriteName;
            }
        }
    }
}
