/*
 * Controls the achievement panel. It owns the shared HonourDataProxy, loads the panel prefab and
 * registers a close callback with the priority queue. CloseCallBack acts like pressing the common
 * UI's return button, then marks chapter selection as the open panel.
 */
using UnityEngine;
using System;
using Scripts.Com.Game.Module.CommanUI;
using Scripts.Com.Game.Module.SelectChapterUI;
using Scripts.Com.Game.IO.DataSave;

namespace Scripts.Com.Game.Module.HonourUI
{
    public class HonourUIControler : BaseControler<HonourUIView>
    {
        const string URL = "UIPrefabs/HonourUI/HonourUIPanel";
        public HonourDataProxy honourDataProxy;

        public HonourUIControler()
        {
            honourDataProxy = new HonourDataProxy();
        }

        protected override void LoadView()
        {
            LoadUrl(URL);
            PriorityCalculater.instance.AddPriorityData(2, CloseCallBack, this);
        }

        public void CloseCallBack(object ob)
        {
            GameObject tempGo = new GameObject("ReturnButton");
            // SendMessage runs the handler synchronously, so the temporary object can be destroyed
            // right after.
            AppFacde.instance.GetControler<CommanUIControler>().baseView.gameObject.SendMessage("CommanButtonOnClick", tempGo);
            AppFacde.instance.GetControler<CommanUIControler>().OnSetOpenPanel(AppFacde.instance.GetControler<SelectChapterUIControler>());

            UnityEngine.Object.Destroy(tempGo);
        }

        public void AddProgress(string id, int num)
        {
            // Progress can arrive before the panel was ever opened, so the view is built hidden to
            // give the item list a place to record it.
            if (baseView == null)
            {
                LoadView();
                baseView.Initialize();
                baseView.gameObject.SetActive(false);
            }
            baseView.honourItemList.AddProgress(id, num);
            honourDataProxy.SortByProgress();
            baseView.honourItemList.UpdateUI();
        }
    }
}
