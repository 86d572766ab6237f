/*
 * Request priorities; BinLoadControler casts these to 0–4 and starts higher values first.
 */
namespace UnityLoader.Com.Loader.Consts
{
	public enum ResPriorityType
	{
		LOW,
		MIDDLE,
		MIDDLE_HIGH,
		HIGH,
		SYSTEM,
	}
}
