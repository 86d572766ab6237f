/*
 * Puts a guard in front of every PropList input handler. Each override returns at once when the
 * inherited enabled flag is false and otherwise defers to the base handler. The flag covers arrow
 * clicks and prop click, double click, drag and press. MainUIView builds its prop list as this
 * type and sets enabled to true.
 */
using Scripts.Com.Game.Module.NewbieUI;
using UnityEngine;

namespace Scripts.Com.Game.Module.MainUI
{
	public class MainUINewbieGuide
	{


	}

	public class NewbieGuidePropList : PropList
	{

		public bool enableArrow;
		public bool enablePropClick;
		public bool enablePropDoubleClick;
		public bool enablePropDrag;


		public NewbieGuidePropList (Transform parent) : base (parent)
		{
		}

		protected override void ArrowOnClick (GameObject go)
		{
			if (!enabled) {
				return;
			}
			base.ArrowOnClick (go);
		}

		public override void PropItemOnClick (GameObject go)
		{
			if (!enabled) {
				return;
			}
			base.PropItemOnClick (go);
		}

		public override void PropItemOnDoubleClick (GameObject go)
		{
			if (!enabled) {
				return;
			}
			base.PropItemOnDoubleClick (go);
		}

		public override void PropItemOnDrag (GameObject go, Vector2 delta)
		{
			if (!enabled) {
				return;
			}
			base.PropItemOnDrag (go, delta);
		}

		public override void PropItemOnPress (GameObject go, bool state)
		{
			if (!enabled) {
				return;
			}
			base.PropItemOnPress (go, state);
		}



		public void MoveNext ()
		{
		
		}
	}

	public class NewbieGuideProcess
	{

		public bool canUse;
		public bool CanDrag;
		public NewbieGuideProcess ()
		{
		}
	}

}
