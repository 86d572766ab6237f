/*
 * Controller for the common UI panel: it loads the prefab and registers a priority callback that
 * quits the application, and it can hide the view at once and disable itself.
 */
using System;
using UnityEngine;

namespace Scripts.Com.Game.Module.CommanUI
{
    public class CommanUIControler : BaseControler<CommanUIView>
    {
        private const string URL = "UIPrefabs/CommanUI/CommanUIPanel";

        public CommanUIControler()
        {
        }

        protected override void LoadView()
        {
            LoadUrl(URL);

            // Registers CloseCallBack at priority 1 with this controller as owner; when it runs,
            // the application exits.
            PriorityCalculater.instance.AddPriorityData(1, CloseCallBack, this);
        }

        public void OnSetOpenPanel(IBaseControler baseControler)
        {
            baseView.OnSetOpenPanel(baseControler);
        }

        public void CloseViewImmediately()
        {
            baseView.HideImmediately();
            // Disabling the controller follows the hide, so the view is gone first.
            this.enabled = false;
        }

        public void CloseCallBack(System.Object ob)
        {
            Application.Quit();
        }
    }
}
