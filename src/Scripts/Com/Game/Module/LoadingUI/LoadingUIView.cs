/*
 * Shows the loading screen with a cycling "Loading." text and a random tip. UpdateLoading sets the
 * text from the time since Show and then starts itself again after each frame's end, so the text
 * updates every frame. Hide stops this with StopAllCoroutines and tells SelectLevelUIControler
 * that loading has closed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Scripts.Com.Game.Consts;

namespace Scripts.Com.Game.Module.LoadingUI
{
    public  class LoadingUIView : BaseView
    {
        private UILabel Label;
        private int count;
        private float passTime;
        private UILabel Tips;

        private UILabel TipsContent;
        public override void Initialize()
        {
            base.Initialize();
            Label = transform.FindChild("AnchorCenter/Offset/Label").GetComponent<UILabel>();
            Tips = transform.FindChild("AnchorCenter/Offset/Tips").GetComponent<UILabel>();
            TipsContent= transform.FindChild("AnchorCenter/Offset/TipsContent").GetComponent<UILabel>();
            Tips.text = UIConst.Tips;
        }

        float lastTime;
        float addTime= 0.3334f;
        public IEnumerator UpdateLoading()
        {
            Label.text = "Loading.";

            string dotText = string.Empty;
            // passTime * 3 % 5 restarts every 5/3 seconds, and dividing by addTime gives 0 to 14.
            // Each step of 3 above 3 adds a dot. For example, at one second 3 / 0.3334 gives 8,
            // which gives two extra dots: "Loading...".
            int temp = (int)(this.passTime * 3 % 5 / addTime);
            while (temp - 3 > 0)
            {
                dotText += ".";
                temp -= 3;
            }
            Label.text += dotText;

            // passTime is updated after the text, so each frame shows the time measured in the
            // frame before.
            passTime = Time.time - lastTime;
            yield return new WaitForEndOfFrame();
            // A new coroutine is started each frame instead of looping, and StopAllCoroutines in
            // Hide ends the chain.
            StartCoroutine(UpdateLoading());
        }

        public override void Show()
        {
            base.Show();
             
            passTime = 0;
            lastTime = Time.time;
            StartCoroutine(UpdateLoading());

            // The tip is chosen at random from UIConst.TipsArray, which must not be empty.
            TipsContent.text = UIConst.TipsArray[UnityEngine.Random.Range(0, UIConst.TipsArray.Length)]; 
        }


        public override void Hide()
        {
            base.Hide();
            StopAllCoroutines();
            AppFacde.instance.GetControler<SelectLevelUI.SelectLevelUIControler>().OnLoadingClose();
        }
    }
}
