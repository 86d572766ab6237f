/*
 * Item info popup that shows one item's icon and description at a time. Items passed in while one
 * is showing wait in a first-in, first-out queue. A click on the background or the close button
 * shows the next item, or closes the popup when the queue is empty. Showing turns on the camera's
 * obscure texture and closes the newbie UI. Hiding clears the icon, reopens the newbie and main
 * UI, fires longPressPropEvent and unloads unused assets.
 */
namespace Scripts.Com.Game.Module.PropUI
{
	using System.Collections.Generic;
	using UnityEngine;
	using Game.Module.MainUI;
	using Game.Module.NewbieUI;
	using UnityLoader.Com.Loader;
	public class PropUIView : BaseView
	{

		private PropData propData;
		public Queue<PropData> propDataQueue;
		private UISprite Background;
		public UITexture PropItem;
		private GameObject ColseButton;
		public PropEvent longPressPropEvent;
		private UILabel DescribeLabel;
		
		public PropUIView() {
			
		}
		
		public override void Initialize()
		{
			base.Initialize();
			
			Background = transform.FindChild("AnchorCenterBothSide/Offset/Background").GetComponent<UISprite>();
			PropItem = transform.FindChild("AnchorCenter/Offset/PropItem").GetComponent<UITexture>();
			UIEventListener.Get(Background.gameObject).onClick +=this.OnClick;
			ColseButton = transform.FindChild("AnchorCenter/Offset/ColseButton").gameObject;
			UIEventListener.Get(ColseButton).onClick+=this.OnClick;
			propDataQueue = new Queue<PropData>();
			propData= null;
			
			DescribeLabel= transform.FindChild("AnchorCenter/Offset/DescribeLabel").GetComponent<UILabel>();
		}
		
		public void SetPropData(PropData propData)
		{
			// A null propData means nothing is on screen. If A, B and C are set in turn, A shows
			// while B and C wait; clicks then show B, then C, then close.
			if (this.propData == null)
			{
				this.propData=propData;
				
				PropItem.mainTexture=ResMgr.instance.LocalLoad("Textures/PropIcon/"+propData.baseAttribute.descPic) as Texture;
				DescribeLabel.text=this.propData.baseAttribute.descInfo;
				PropItem.MakePixelPerfect();
			}
			else
			{
				propDataQueue.Enqueue(propData);
			}
		}
		
		public override void Show()
		{
			CameraMgr.instance.obscureTexture.enabled = true;
			base.Show();

            AppFacde.instance.GetControler<NewbieUIControler>().CloseView();

			// hasReversed makes sure the show animation is reversed only once, however often the
			// popup is shown.
			if (!showTransformAniamtion.hasReversed)
			{
				showTransformAniamtion.Reversed();
			}
		}
		public override void Hide()
		{
			base.Hide();
			this.PropItem.mainTexture = null;
			AppFacde.instance.GetControler<NewbieUIControler>().OpenView();
			AppFacde.instance.GetControler<MainUIControler>().ShowByCondition();

			if (longPressPropEvent != null)
			{
				// The event receives propData as it stands when Hide runs.
				longPressPropEvent(propData);
			}
			Resources.UnloadUnusedAssets();
		}
		
		private void OnClick(GameObject go)
		{
			if (propDataQueue.Count==0)
			{
				this.controler.CloseView();
				// Clearing propData lets the next SetPropData display its item directly instead of
				// queueing it.
				propData = null;
				CameraMgr.instance.obscureTexture.enabled = false;
			}
			else
			{
				this.propData=propDataQueue.Dequeue();
				
				PropItem.mainTexture=ResMgr.instance.LocalLoad("Textures/PropIcon/"+propData.baseAttribute.descPic) as Texture;
				DescribeLabel.text=this.propData.baseAttribute.descInfo;
				PropItem.MakePixelPerfect();
				
			}
			SoundsMgr.instance.ClickPlay();
		}
	}
}
