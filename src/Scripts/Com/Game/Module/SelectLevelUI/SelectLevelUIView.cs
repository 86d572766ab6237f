/*
 * Hosts the level-select panel: it builds SelectLevelList and FightLevelTips, initializes the list
 * on every show and forwards per-frame updates to both. When the show animation completes, the
 * tips open unless the loading UI is still enabled; in that case the controller's OnLoadingClose
 * opens them later. When a hide completes, the shared role background is turned off unless the
 * chapter panel is enabled.
 */
using Com.Game;
using UnityEngine;
using UIComman;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module.MainUI;
using Scripts.Com.Game.Module.LoadingUI;
using Scripts.Com.Game.Module.SelectChapterUI;
namespace Scripts.Com.Game.Module.SelectLevelUI
{
	public class SelectLevelUIView:BaseView
	{



		public SelectLevelList selectLevelList;
		FightLevelTips fightLevelTips;
        /// <summary>
        /// SelectLevelList sets this just before closing the panel to enter a level, and it is
        /// cleared when the hide animation completes.
        /// </summary>
        public static bool isEnterLevel = false;

        public TextAsset hideImmediately;

		public SelectLevelUIView():base()
		{
            
		}

		public override void Initialize()
		{
            base.Initialize();
		    selectLevelList = new SelectLevelList(transform.FindChild("AnchorCenter/Offset/MyDragPanel/SelectLevelList"));
            fightLevelTips = new FightLevelTips();

		}

		public override void Hide()
		{
			hideTransformAniamtion = new TransformAniamtion(hideTextAsset, transform);

			selectLevelList.HideNoneSelected();
			fightLevelTips.OnSelectLevelHide();
			base.Hide();
		}

        /// <summary>
        /// Uses the hideImmediately asset instead of the normal hide animation, and skips the tips'
        /// hide call.
        /// </summary>
        public void HideImmediately()
        {
            hideTransformAniamtion =new TransformAniamtion(hideImmediately, transform);
            base.Hide();
            selectLevelList.HideNoneSelected();
        }



		public override void UpdateUI()
		{
			
			base.UpdateUI();
            selectLevelList.UpdateUI();
		}


		public override void Show()
		{
		    base.Show();

            // Reverses the show animation only when hasReversed is false.
            if (!showTransformAniamtion.hasReversed)
            {
                showTransformAniamtion.Reversed();
            }


            showTransformAniamtion.speed = 0.5f;
            // The list is rebuilt on each show, and FightLevelTips receives the new list
            // afterwards.
            selectLevelList.Initialize();
            selectLevelList.HideNoneSelected();
            fightLevelTips.SetSelectLevelList(selectLevelList);
            Debug.Log(gameObject.GetComponent<UIPanel>().drawCalls.size.ToString());
            AppFacde.instance.GetControler<CommanUIControler>().baseView.RoleBackground.enabled = true;
		}



        public void OnSelectLevelShow()
        {
          fightLevelTips.OnSelectLevelShow();
        }

        /// <summary>
        /// Drives the list's page-flip animation each frame.
        /// </summary>
        private void Update()
        {
            base.Update();
            selectLevelList.Update();
            fightLevelTips.Update();
        }




        protected override void OnAnimationComplete()
        {
            base.OnAnimationComplete();
            if (currentAnimationState == MyAnimationState.Showed)
            {
                selectLevelList.ShowAll();
                if (AppFacde.instance.GetControler<LoadingUIControler>().enabled == false)
                {
                    fightLevelTips.OnSelectLevelShow();
                }
            }
            else 
            {
                if (isEnterLevel)
                {
                    isEnterLevel = false;
                }
                if (AppFacde.instance.GetControler<SelectChapterUIControler>().enabled == false)
                {
                    AppFacde.instance.GetControler<CommanUIControler>().baseView.RoleBackground.enabled = false;
                }
            }
        }

	}
}
