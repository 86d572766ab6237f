/*
 * Holds the rules label and closes through its controller when the background is clicked.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module.MiniGameTipsUI
{
    /// <summary>
    /// 小游戏玩法提示面板，点击任意处关闭
    /// </summary>
    public class MiniGameTipsUIView : BaseView
    {
        private UILabel label;

        public override void Initialize()
        {
            base.Initialize();
            label = transform.FindChild("AnchorCenter/Offset/Label").GetComponent<UILabel>();
            UIEventListener.Get(transform.FindChild("AnchorCenter/Offset/Background").gameObject).onClick += OnClick;
        }

        public void SetText(string text)
        {
            // label is only assigned in Initialize, so SetText works only after the view has been
            // initialized.
            label.text = text;
        }

        private void OnClick(GameObject go)
        {
            controler.CloseView();
            SoundsMgr.instance.ClickPlay();
        }
    }
}
