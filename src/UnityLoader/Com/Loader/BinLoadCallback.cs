using UnityEngine;

namespace UnityLoader.Com.Loader
{
	/// <summary>
	/// 二进制资源完成回调.
	/// <param name="url"> 资源url .</param>
	/// <param name="data"> 返回参数 .</param>
	/// </summary>
	public delegate void LoadFinishBack(string url, AssetBundle data);
	/// <summary>
	/// 二进制加载进度回调.
	/// <param name="url"> 资源url .</param>
	/// <param name="progress"> 返回参数 .</param>
	/// </summary>
	public delegate void LoadProgressBack(string url, float progress);
	/// <summary>
	/// 场景加载接收.
	/// <param name="mapName"> 场景名称 .</param>
	/// </summary>
	public delegate void MapBack(string mapName);
}
