/*
 * One download shared by every LoadItem that requests the same url. It holds the WWW, the attempt
 * count and the start time, and forwards success, error and progress to each listener's callback
 * when that callback is set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityLoader.Com.Loader.Item
{
	internal class BinItem
	{
		internal string url;
		internal int priority;
		internal int version;
		internal IList<LoadItem> listItem = new List<LoadItem>();
		internal WWW www;
		/// <summary>
		/// Counts the attempt in progress, so the first download is already 1.
		/// </summary>
		internal int numTry = 1;
		internal float loadBeginTime;
		
		internal void LoadSuccessCall(AssetBundle data)
		{
			for(int i = 0; i < listItem.Count; i++)
			{
				if(listItem[i].loadSuccess != null)
				{
					listItem[i].loadSuccess(url, data);
				}	
			}
		}
		internal void LoadErrorCall()
		{
			for(int i = 0; i < listItem.Count; i++)
			{
				if(listItem[i].loadError != null)
				{
					// Error callbacks get null in place of a bundle.
					listItem[i].loadError(url, null);
				}
			}
		}
		internal void LoadProgressCall(float progress)
		{
			for(int i = 0; i < listItem.Count; i++)
			{
				if(listItem[i].loadProgress != null)
				{
					listItem[i].loadProgress(url, progress);
				}
			}
		}
		internal void Dispose()
		{
			url = null;
			www = null;
			for(int i = 0; i < listItem.Count; i++)
			{
				listItem[i].Dispose();
			}
			listItem.Clear();
			listItem = null;
		}
	}

}
