/*
 * Holds one move request, its target point, action name, stop distance and speed, and relays the
 * end of the move to an optional callback.
 */
using UnityEngine;
namespace UnityBase.Com.Base.Display.Item
{
	public class MoveItem
	{
		public Vector3 target;

		public string action;

		public float stopDistance;

		public float speed;

		public MoveEndCallback moveEndCallback;

		/// <summary>
		/// Passes the display and isNormal flag to moveEndCallback; with no callback set it does
		/// nothing.
		/// </summary>
		public void MoveEnd(BaseDisplay display, bool isNormal)
		{
			if (this.moveEndCallback != null)
			{
				this.moveEndCallback(display, isNormal);
			}
		}
	}
}
