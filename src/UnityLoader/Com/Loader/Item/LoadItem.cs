/*
 * One caller's bundle request: url, priority, version and callbacks, which BinItem invokes and
 * Dispose clears.
 */
namespace UnityLoader.Com.Loader.Item
{
	internal class LoadItem
	{
		internal string url;
		internal Consts.ResPriorityType priority;
		internal int version;
		internal LoadFinishBack loadSuccess;
		internal LoadFinishBack loadError;
		internal LoadProgressBack loadProgress;
		
		internal void Dispose()
		{
			url = null;
			loadSuccess = null;
			loadError = null;
			loadProgress = null;
		}
	}
}
