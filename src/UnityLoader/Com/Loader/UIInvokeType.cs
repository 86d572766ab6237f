/*
 * Two public int constants, Initialize = 1 and FixedUpdate = 7, so callers pass these values by
 * name.
 */
namespace UnityLoader.Com.Loader
{
	/// <summary>
	/// TimeMgr.InvokeFunction的调用次数：Initialize调用一次，FixedUpdate按间隔重复调用
	/// </summary>
	public class UIInvokeType
	{
		public const int Initialize = 1;
		public const int FixedUpdate = 7;
	}
}
