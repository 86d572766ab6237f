/*
 * Plays a one-shot star effect. PlayAniamtion shows the widget, enlarges the star tenfold and
 * tweens it toward the top-left corner using the externally assigned textAsset. The owner's calls
 * to Update advance the tween, and when it completes Update marks it Disposed and hides the
 * widget. StopAnimation ends a running tween early, and does nothing when none is running.
 */
using UnityEngine;
using Scripts.Com.Game.Consts;

namespace Scripts.Com.Game.Module.MainUI
{
    public class GetStarEffect:UIParent
    {
        public UISprite Star;
         
        /// <summary>
        /// Must be assigned before PlayAniamtion, which builds its tween from this asset.
        /// </summary>
        public TextAsset textAsset;
        private TransformAniamtion transformAniamtion;
        
        public GetStarEffect(Transform parent):base(parent)
        {
            Star = parent.FindChild("Star").GetComponent<UISprite>();
        }

        public void PlayAniamtion()
        {
            SetActive(true);
            Star.transform.localScale = Vector3.one * 10;
            // The end point (-Screen.width / 2, Screen.height / 2) is the top-left corner in
            // coordinates centred on the screen.
            transformAniamtion = new TransformAniamtion(textAsset,Star.transform, Vector3.one, new Vector3(-Screen.width / 2, Screen.height / 2, 0));
            transformAniamtion.Play();
        }

        public void StopAnimation()
        {            
            if (transformAniamtion != null)
            {
                transformAniamtion.Stop();
                SetActive(false);
                transformAniamtion = null;
            }
        }

        public void Update()
        {
            // A null tween means nothing is playing, so this widget can be updated every frame at
            // no cost.
            if (transformAniamtion != null)
            {
                transformAniamtion.Update(Time.deltaTime);
                if (transformAniamtion.animState == AnimState.Completed)
                {                    
                    transformAniamtion.animState = AnimState.Disposed;
                    SetActive(false);
                    transformAniamtion = null;
                }
            }
        }

    }
}
