using Com.Game.Data;
using Com.Game.Interface;
using Com.Game.Manager;
using Com.Game.Module.SelectLevelUI;
using Com.Game.UI;
using Scripts.Com.Game.Module;
using UnityEngine;
using Com.Alledor.JsonFx.Json;
using Scripts.Com.Game.Vo;
using ComHy.Core.Data;

namespace Scripts.Com.Game.Module.ResultUI
{
    /// <summary>
    /// NightSuccess。
    /// </summary>
	public class NightSuccess:UIParent
	{
		public UILabel GoldNum;
		public UILabel SuccessLabel;
		public GameObject RestartButton;
		
		public NightSuccess(Transform parent):base(parent)
		{
			GoldNum=parent.FindChild("Offset/GoldNum").GetComponent<UILabel>();
			SuccessLabel=parent.FindChild("Offset/SuccessLabel").GetComponent<UILabel>();
			RestartButton=	parent.FindChild("Offset/RestartButton").gameObject;
		}
		
	}
}
