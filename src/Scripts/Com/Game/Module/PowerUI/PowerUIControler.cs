/*
 * Controls the stamina shop panel. Loading the view registers this controller with the back-key
 * handler at priority 3. Closing destroys the view object once its hide animation has ended, and
 * then unloads its prefab through a TimeMgr call.
 */
namespace Scripts.Com.Game.Module.PowerUI
{
	public class PowerUIControler : BuyBaseControler<PowerUIView>
	{
		private const string URL = "UIPrefabs/PowerUI/PowerUIPanel";
		public PowerUIControler() {

		}
		protected override void LoadView()
		{
			this.LoadUrl(PowerUIControler.URL);
			PriorityCalculater.instance.AddPriorityData(3, CloseCallBack, this);
		}

		/// <summary>
		/// This is the back-key handler. When the panel was not opened from the main UI, it sends a
		/// button click to the common UI and sets chapter select as the open panel. Otherwise it
		/// sends a return-button click to this view. The temporary "ReturnButton" object is what
		/// the click handlers receive, and it is destroyed afterwards.
		/// </summary>
		public void CloseCallBack(object ob)
		{
			UnityEngine.GameObject tempGo = new UnityEngine.GameObject("ReturnButton");
			if (!isMainUI)
			{
				AppFacde.instance.GetControler<Com.Game.Module.CommanUI.CommanUIControler>().baseView.gameObject.SendMessage("CommanButtonOnClick", tempGo);
				AppFacde.instance.GetControler<Scripts.Com.Game.Module.CommanUI.CommanUIControler>().OnSetOpenPanel(AppFacde.instance.GetControler<Scripts.Com.Game.Module.SelectChapterUI.SelectChapterUIControler>());
			}
			else
			{
				baseView.gameObject.SendMessage("ReturnButtonOnClick", tempGo); 
			}
			
			UnityEngine.Object.Destroy(tempGo);
		}

		public override void CloseView()
		{
			base.CloseView();
			baseView.onAnimationComplete += this.RelaseResource;
		}
		
		private void RelaseResource()
		{
			baseView.onAnimationComplete -= this.RelaseResource;
			// A view shown again before its hide animation ended is kept.
			if (baseView.currentAnimationState != BaseView.MyAnimationState.Hided)
			{
				return;
			}
			UnityEngine.Object.Destroy (baseView.gameObject);
			baseView = null;
			// The prefab is unloaded through TimeMgr with a zero delay, after the view object has
			// been destroyed and baseView set to null.
			TimeMgr.instance.InvokeFunction(1, 0, 0, Relase);
			
		}
		private void Relase()
		{
			UnityLoader.Com.Loader.ResMgr.instance.UnloadObject(URL);
		}
	}
}
