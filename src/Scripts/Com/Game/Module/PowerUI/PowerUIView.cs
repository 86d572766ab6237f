/*
 * Stamina shop panel. Three buy rows are built from buy data set "7". A click spends money for
 * power if the player can afford it, saves, refreshes the common UI, shows a floating message and
 * reports the purchase. The panel flies in from the common UI's power button and out toward its
 * diamond button, and unloads the item atlas texture once it is hidden.
 */
namespace Scripts.Com.Game.Module.PowerUI
{
	using Com.Game.Consts;
	using Com.Game.IO.DataSave;
	using Com.Game.Module.CommanUI;
	
	using Com.Game.Vo;
	using Game.Module.GameCenter;
	using Game.Module.GoldUI;
	using Game.Module.ResultUI;
	using Game.Module.SystemDialogUI;
	using SaveDataTools;
	using UnityEngine;
	public class PowerUIView : BuyBaseView
	{
		
		public BuyItem[] buyPowerItemArray;
		private HUDText hudText;
		/// <summary>
		/// There are three rows, filled from buyDataArray entries 0 to 2.
		/// </summary>
		int count = 3;
		
		public PowerUIView() {
		}

		public override void Initialize ()
		{
			base.Initialize ();
			LoadBuyData("7");
			(base.transform.FindChild("AnchorCenter/Offset/Label").GetComponent<UILabel>()).text=UIConst.BuyPowerTitle;
			
			
			buyPowerItemArray = new BuyItem[count];
			
			for (int i=0;i<count;++i)
			{
				buyPowerItemArray[i]=new BuyItem(base.transform.FindChild("AnchorCenter/Offset/BuyList/BuyPowerItem"+i));
				
				UIEventListener.Get( buyPowerItemArray[i].Button).onClick +=this.BuyButtonOnClick;
				buyPowerItemArray[i].Got.text=buyDataArray[i].num.ToString();
				buyPowerItemArray[i].CostLabel.text=buyDataArray[i].price.ToString();
				// The parent is renamed to its row index, so BuyButtonOnClick can get the index
				// back with int.Parse.
				buyPowerItemArray[i].parent.name=i.ToString();
			}
			
			hudText=(base.transform.FindChild("AnchorCenter/Offset/Hud").GetComponent<HUDText>());
		}
		
		public override  void Show()
		{
			
			Vector3 position = UICamera.currentCamera.WorldToScreenPoint(AppFacde.instance.GetControler<CommanUIControler>().baseView.Power.Button.position);
			// This turns a screen point into an offset from the screen center; on a 1280x720
			// screen, (1000,600) becomes (360,240,0).
			position = new Vector3(position.x - (Screen.width >> 1), position.y - (Screen.height >> 1), 0);
			
			showTransformAniamtion = new TransformAniamtion(showTextAsset, transform, position, Vector3.zero);
			
			base.Show();
		}
		
		public override void Hide()
		{
			Vector3 position = UICamera.currentCamera.WorldToScreenPoint(AppFacde.instance.GetControler<CommanUIControler>().baseView.Diamond.Button.position);
			position = new Vector3(position.x - (Screen.width >> 1), position.y - (Screen.height >> 1), 0);
			hideTransformAniamtion = new TransformAniamtion(hideTextAsset, transform, Vector3.zero,position);
			base.Hide();
		}

		public override void HideInGame()
		{
			base.HideInGame();
		}
		
		private void RelaseTexture()
		{
			Resources.UnloadAsset(buyPowerItemArray[0].Icon.atlas.texture);
		}
		
		protected override void OnAnimationComplete() {
			base.OnAnimationComplete ();
			// The atlas texture is unloaded only when the hide animation has finished.
			if (currentAnimationState == MyAnimationState.Hided)
			{
				RelaseTexture();
			}
		}
		
		
		
		public void BuyButtonOnClick(GameObject go)
		{
			int index=int.Parse(go.transform.parent.name);
			
			Debug.Log("index "+index+" Clicked");
			
			// With money 50 and price 30, power goes up by num and money drops to 20. The data is
			// saved before the UI refreshes.
			if (MeVo.instance.money>=buyDataArray[index].price)
			{
				MeVo.instance.power+=buyDataArray[index].num;
				MeVo.instance.money-=buyDataArray[index].price;
				
				
				GameData.Save<MeVoDataHandle>();

				AppFacde.instance.GetControler<CommanUIControler>().UpdateUI();
				
				hudText.Add(UIConst.BuySuccess+" "+UIConst.Power+" + "+buyDataArray[index].num, Color.red, 0f);
				
				GameCenterManager.instance.Buy("购买体力", buyDataArray[index].num, buyDataArray[index].price);
				
				// When type is not -1, a successful buy also closes the panel through CloseInGame
				// and opens the result view.
				if (type!=-1)
				{
					((IBuyBaseControler)controler).CloseInGame();
					AppFacde.instance.GetControler<ResultUIControler>().OpenView();
				}

			}
			else
			{
				// The dialog's first argument is 0 when type is -1, and 1 otherwise.
				AppFacde.instance.GetControler<SystemDialogUIControler>().OpenTextDialog(type==-1?0:1,UIConst.tipsTitle,UIConst.diamondError);
			}
			
			SoundsMgr.instance.ClickPlay();
		}
	}
}
