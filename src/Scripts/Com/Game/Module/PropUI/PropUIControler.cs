/*
 * Controls the item info popup. ShowProp opens the view and passes it an item. The back key, at
 * priority 3, works like a click on the popup.
 */
namespace Scripts.Com.Game.Module.PropUI
{
	using UnityEngine;

	public class PropUIControler : BaseControler<PropUIView>
	{
		public const string URL = "UIPrefabs/PropUI/PropUIPanel";

		public PropUIControler() {
			
		}
		
		protected override void LoadView()
		{
			this.LoadUrl(URL);
			PriorityCalculater.instance.AddPriorityData(3, CloseCallBack, this);
		}

		public void CloseCallBack(object ob)
		{
			GameObject tempGo = new GameObject("ReturnButton");
			// SendMessage reaches the view's private OnClick, which shows the next queued item or
			// closes the popup.
			baseView.gameObject.SendMessage("OnClick",tempGo); 
			Object.Destroy(tempGo);
		}

		public void ShowProp(MainUI.PropData propData)
		{
			this.OpenView();
			this.baseView.SetPropData(propData);
		}
		
	}
}
