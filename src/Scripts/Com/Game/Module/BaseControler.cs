/*
 * A generic controller owning one view of type Template. OpenView loads the view on first use
 * through LoadView, which does nothing here and is overridden, usually to call LoadUrl. It then
 * initialises the view, links it back to the controller and shows it. CloseView only hides the
 * view, so the same instance is reused.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Module;

namespace Scripts.Com.Game.Module
	{
	public class BaseControler<Template>:IBaseControler where Template : BaseView
	{
		/// <summary>
		/// 管理的界面实例
		/// </summary>
		public Template baseView;

		private Dictionary<string,Template> te;

		public BaseControler()
		{

		}

		/// <summary>
		/// 界面是否处于打开状态
		/// </summary>
		private bool _enabled;
		public  bool enabled
		{
			get{ return _enabled; }
			set
			{
				_enabled = value;
			}
		}

		/// <summary>
		/// 打开界面
		/// </summary>
		public virtual void OpenView()
		{
			if (baseView == null) {
				// LoadView must set baseView, or the Initialize call below throws.
				LoadView ();
				baseView.Initialize ();
				baseView.controler = this;
			}
			baseView.Show ();
			enabled = true;
		}

		protected virtual void LoadView()
		{

		}
		/// <summary>
		/// 关闭界面
		/// </summary>
		public virtual void CloseView()
		{
			// baseView must already exist, so CloseView must not be called before OpenView.
			baseView.Hide ();
			enabled = false;
		}

		/// <summary>
		/// 更新UI 界面
		/// </summary>
		public virtual void UpdateUI()
		{
			if (baseView != null) {
				baseView.UpdateUI ();
			}
		}

		/// <summary>
		/// 通用的加载本地化界面加载方法
		/// 考虑到来回卸载界面的效率问题，就给每个界面预留一个加载UI的方法
		/// </summary>
		/// <param name="Url">URL.</param>
		public void LoadUrl(string Url)
		{
			GameObject go = ResMgr.instance.LocalLoad(Url) as GameObject;
			GameObject cgo = NGUITools.AddChild(AppEngine.instance.uiCamera ,go);
			
			// baseView stays null if the prefab has no Template component.
			this.baseView = cgo.GetComponent<Template>();
			cgo.name = go.name;

			SetUICamera (cgo);
		}

		/// <summary>
		/// 重新定位所有anchor
		/// </summary>
		/// <param name="go">Go.</param>
		private void SetUICamera(GameObject go) {
			MyUIAnchor[] anchors = go.GetComponentsInChildren<MyUIAnchor>();
			
			// Find all anchors and reposition them
			foreach (MyUIAnchor anchor in anchors)
			{
				anchor.enabled = true;
				anchor.repositionNow = true;
				// Re-sending Start makes each anchor reposition against the UI camera it now sits
				// under.
				anchor.SendMessage("Start");
				anchor.runOnlyOnce = false;
			}
		}

		public BaseView GetBaseView()
		{
			return this.baseView;
		}
	}


}
