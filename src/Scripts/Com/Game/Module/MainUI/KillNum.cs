/*
 * Drives the night-only kill counter in the main UI: two fixed title labels, a current count and a
 * best count. The constructor finds the four labels by child name, starts the current count at "0"
 * and hides the group. MainUIView shows the group only at night and passes each new running total
 * to SetNum, which also keeps the selected level's best count up to date.
 */
using UnityEngine;
using UnityLoader.Com.Loader;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.Module.SelectLevelUI;
using Scripts.Com.Game.IO.DataSave;
using SaveDataTools;
using UIComman;

namespace Scripts.Com.Game.Module.MainUI
{
	public class KillNum : UIParent
	{
		private UILabel MaxTitle;
		private UILabel MaxNum;
		private UILabel CurrentTitle;
		private UILabel CurrentNum;
		private TransformAniamtion transformAniamtion;

		public KillNum (Transform parent) : base (parent)
		{
			MaxTitle = parent.FindChild ("MaxTitle").GetComponent<UILabel> ();
			MaxTitle.text= UIConst.MaxKillNum;
			CurrentTitle = parent.FindChild ("CurrentTitle").GetComponent<UILabel> ();
			CurrentTitle.text = UIConst.CurrentKillNum;
			MaxNum = parent.FindChild ("MaxNum").GetComponent<UILabel> ();
			CurrentNum = parent.FindChild ("CurrentNum").GetComponent<UILabel> ();
			CurrentNum.text = "0";
			SetActive (false);
		}

		/// <summary>
		/// Builds three keyframes in which the last value goes 1 → 1.1 → 1 on every axis while the
		/// first value rises 0, 0.1, 0.15.
		/// </summary>
		TransformAniamtionData[] GetAniamtionData ()
		{
			TransformAniamtionData[] datas = new TransformAniamtionData[3];
			datas [0] = new TransformAniamtionData ("0", string.Empty, string.Empty, "1,1,1");
			datas [1] = new TransformAniamtionData ("0.1", string.Empty, string.Empty, "1.1,1.1,1.1");
			datas [2] = new TransformAniamtionData ("0.15", string.Empty, string.Empty, "1,1,1");
			return datas;
		}

		public void SetNum (int currentNum)
		{
			CurrentNum.text = currentNum.ToString ();
			// The stored record is raised and chapter data saved only when the total beats it. For
			// example, record 5 and total 7 gives a saved record of 7 and MaxNum "7"; a total of 3
			// leaves the record alone and MaxNum shows "5".
			if (currentNum > AppFacde.instance.GetControler<SelectLevelUIControler> ().selectLevelData.killCount) {
				AppFacde.instance.GetControler<SelectLevelUIControler> ().selectLevelData.killCount = currentNum;
				GameData.Save<ChapterDataHandle> ();
			}
           int max =  Mathf.Max(AppFacde.instance.GetControler<SelectLevelUIControler> ().selectLevelData.killCount, currentNum);
			MaxNum.text =max.ToString();
		}

		public void Update()
		{
		}

	}
}
