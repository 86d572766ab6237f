/*
 * Owns the pack screen's EquipList and animates the panel between the screen centre and the common
 * UI's Honour widget. Show flies in from that point with only the selected cell visible and the
 * arrows off. When the show animation completes, all cells and arrows come back and the controller
 * refreshes the UI. Hide flies back toward the same point, again leaving only the selected cell
 * visible.
 */
using UnityEngine;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.Module.SelectChapterUI;
using Scripts.Com.Game.Module.CommanUI;

namespace Scripts.Com.Game.Module.PackUI
{
    /// <summary>
    /// 负责动画与组装
    /// </summary>
    public class PackUIView : BaseView
    {
        public EquipList equipList;
        

        public override void Initialize()
        {
            base.Initialize();
            equipList = new EquipList(transform.FindChild("AnchorCenter/Offset/MyDragPanel/EquipList"));
        }

        public override void Hide()
        {
            //确定动画位置
            Vector3 position = UICamera.currentCamera.WorldToScreenPoint(AppFacde.instance.GetControler<CommanUIControler>().baseView.Honour.position);

            // Turns the screen point into an offset from the screen centre: on a 1280x720 screen,
            // a point at (1000, 600) becomes (360, 240, 0).
            position = new Vector3(position.x - (Screen.width >> 1), position.y - (Screen.height >> 1), 0);
            hideTransformAniamtion = new TransformAniamtion(hideTextAsset, transform, Vector3.zero, position);
            base.Hide();
            equipList.HideNoneSelected();

        }

        public override void UpdateUI()
        {
            base.UpdateUI();
            equipList.UpdateUI();
        }

        public override void Show()
        {
            //确定动画位置
            Vector3 position = UICamera.currentCamera.WorldToScreenPoint(AppFacde.instance.GetControler<CommanUIControler>().baseView.Honour.position);

            position = new Vector3(position.x - (Screen.width >> 1), position.y - (Screen.height >> 1), 0);


            showTransformAniamtion = new TransformAniamtion(showTextAsset, transform, position, Vector3.zero);
            base.Show();
            equipList.HideNoneSelected();
            equipList.ArrowLeftSP.enabled = false;
            equipList.ArrowRightSP.enabled = false;
            equipList.enableArrowAni = false;
            UpdateUI();

        }

        void Update()
        {
            base.Update();
            // Forwards the per-frame update to the list, which is created with new rather than
            // added as a component.
            equipList.Update();
        }
        protected override void OnAnimationComplete()
        {
            base.OnAnimationComplete();
            if (currentAnimationState == MyAnimationState.Showed)
            {
                equipList.ShowAll();
                equipList.ArrowLeftSP.enabled = true;
                equipList.ArrowRightSP.enabled = true;
                equipList.enableArrowAni = true;
                AppFacde.instance.GetControler<PackUIControler>().UpdateUI();
            }
        }
    }
}
