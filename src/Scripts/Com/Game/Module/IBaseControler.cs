/*
 * Contract for feature panel controllers: an enable flag, opening, closing, UI refresh, and access
 * to the panel's BaseView component.
 */
using UnityEngine;
namespace Scripts.Com.Game.Module
{
	/// <summary>
	/// 功能面板控制器基类 封装基本的功能面板操作功能
	/// </summary>
    public interface IBaseControler
    {
        bool enabled { get; set; }
        void OpenView();
		/// <summary>
		/// 获取功能界面的组件
		/// </summary>
		/// <returns></returns>
        BaseView GetBaseView();
        void CloseView();
        void UpdateUI();
    }
}
