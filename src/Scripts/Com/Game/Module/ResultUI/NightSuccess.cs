/*
 * Looks up the gold count label, success label and restart button of a result panel under its
 * Offset child.
 */
using Scripts.Com.Game.Module;
using UnityEngine;
using Scripts.Com.Game.Vo;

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
