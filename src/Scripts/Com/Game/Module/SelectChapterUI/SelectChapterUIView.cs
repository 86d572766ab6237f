/*
 * Runs the chapter-selection view on top of BaseView's show and hide animations. Initialize wraps
 * the chapter list's transform. Show plays a special animation the first time, and afterwards the
 * regular show asset reversed at half speed. HideImmediately builds its hide animation from a
 * separate asset. Show and Hide both turn off the selection sprite and the scroll arrows. They are
 * turned back on only in OnAnimationComplete, once the view reaches the Showed state.
 */
using UnityEngine;
using Scripts.Com.Game.Module.CommanUI;

namespace Scripts.Com.Game.Module.SelectChapterUI
{
    public class SelectChapterUIView : BaseView
    {
        public SelectChapterList selectChapterList;

        public TextAsset firstText;
        /// <summary>
        /// Starts true so only the first Show uses firstText; Show clears it after that.
        /// </summary>
        private bool isFirst = true;
        public TextAsset hideImmediately;

        public SelectChapterUIView() : base()
        {
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();


            // Show, Hide, Update and OnAnimationComplete all use selectChapterList, so Initialize
            // must run before them.
            selectChapterList = new SelectChapterList(transform.FindChild("AnchorCenter/Offset/MyDragPanel/SelectChapterList"));
        }


        public void HideImmediately()
        {
            // Swaps in the hideImmediately animation before base.Hide plays it, and skips the list
            // cleanup that Hide performs.
            hideTransformAniamtion = new TransformAniamtion(hideImmediately, transform);
            base.Hide();
        }

        public override void Hide()
        {
            base.Hide();
            selectChapterList.HideNoneSelected();
            selectChapterList.currentSelectedRole.sprite.enabled = false;
            selectChapterList.ArrowLeftSP.enabled = false;
            selectChapterList.ArrowRightSP.enabled = false;

            selectChapterList.enableArrowAni = false;
        }

        public override void Show()
        {
            base.Show();


            if (isFirst)
            {
                showTransformAniamtion = new TransformAniamtion(firstText, transform);
                showTransformAniamtion.onComplete = OnJsonAnimationComplete;
                showTransformAniamtion.Play();

                isFirst = false;
            }
            else
            {
                showTransformAniamtion = new TransformAniamtion(showTextAsset, transform);
                showTransformAniamtion.onComplete = OnJsonAnimationComplete;
                showTransformAniamtion.Play();

                if (!showTransformAniamtion.hasReversed)
                {
                    showTransformAniamtion.Reversed();
                }

                showTransformAniamtion.speed = 0.5f;
            }
            // Keeps the highlight and arrows hidden while the show animation runs.
            selectChapterList.currentSelectedRole.sprite.enabled = false;
            selectChapterList.ArrowLeftSP.enabled = false;
            selectChapterList.ArrowRightSP.enabled = false;

            selectChapterList.enableArrowAni = false;
            selectChapterList.HideNoneSelected();
        }

        public void Update()
        {
            selectChapterList.Update();
            base.Update();
        }

        protected override void OnAnimationComplete()
        {
            base.OnAnimationComplete();

            if (currentAnimationState == MyAnimationState.Showed)
            {
                selectChapterList.ShowAll();
                // Enables currentSelectedRole's sprite, which Show and Hide turned off, and the first
                // role's, which may have been turned off while it was the selected one.
                selectChapterList.roleArray[0].sprite.enabled = true;
                selectChapterList.currentSelectedRole.sprite.enabled = true;
                // Hides the shared role background owned by the common UI view while chapters are
                // shown.
                AppFacde.instance.GetControler<CommanUIControler>().baseView.RoleBackground.enabled = false;

                selectChapterList.ArrowLeftSP.enabled = true;
                selectChapterList.ArrowRightSP.enabled = true;
                selectChapterList.enableArrowAni = true;

            }
        }
    }
}
