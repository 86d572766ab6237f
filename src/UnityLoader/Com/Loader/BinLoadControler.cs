/*
 * Queues AssetBundle downloads by url and priority, keeps at most maxNumThread entries in
 * listLoading, and shares each result among all requests for that url. AddItem either merges a
 * request into an existing entry or inserts a new one into listWait. Each Update starts at most
 * one waiting entry, reports progress and drops entries past OVERTIME. LoadFromHttp retries
 * failures and stores successes in ResMgr's pool. Start creates both lists, so it must run before
 * any other call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityLoader.Com.Loader.Item;

namespace UnityLoader.Com.Loader
{	
	public class BinLoadControler : MonoBehaviour
	{
		/// <summary>
		/// Seconds, compared against Time.time; the clock restarts on every retry because
		/// LoadFromHttp resets loadBeginTime.
		/// </summary>
		private const float OVERTIME = 1200;
		private int maxNumTry = 3;
		private int maxNumThread = 1;
		private IList<BinItem> listWait;
		private IList<BinItem> listLoading;
		
		private void Start()
		{
			listWait = new List<BinItem>();
			listLoading = new List<BinItem>();
		}
		
		private void Update()
		{
			if(listWait.Count > 0)
			{
				if(listLoading.Count < maxNumThread)
				{
					// The coroutine runs up to its first yield immediately, so www and
					// loadBeginTime are set before the item joins listLoading.
					StartCoroutine(LoadFromHttp(listWait[0]));
					listLoading.Add(listWait[0]);
					listWait.RemoveAt(0);
				}
			}
			
			for(int i = 0; i < listLoading.Count; i++)
			{
				if(listLoading[i].www != null)
				{
					listLoading[i].LoadProgressCall(listLoading[i].www.progress);
					if(Time.time - listLoading[i].loadBeginTime >= OVERTIME)
					{
						listLoading[i].LoadErrorCall();
						listLoading[i].Dispose();
						// i-- stops the loop from skipping the entry that shifts into this slot.
						listLoading.RemoveAt(i);
						i--;
					}
				}
			}
		}
		
		private IEnumerator LoadFromHttp(BinItem item)
		{
			item.www = WWW.LoadFromCacheOrDownload(item.url, item.version);
			item.loadBeginTime = Time.time;
			yield return item.www;
			
			// Items removed meanwhile by timeout, RemoveLoadItem or ResCollect are no longer
			// listed, so their result is ignored here.
			if(listLoading.Contains(item))
			{
				if(item.www.error != null)
				{
					item.numTry ++;
					// numTry starts at 1: with maxNumTry 3, failures raise it to 2 and 3 (both
					// retried), then 4, which fires the error callbacks after three attempts in
					// all.
					if(item.numTry <= maxNumTry)
					{
						StartCoroutine(LoadFromHttp(item));
					}
					else
					{
						item.LoadErrorCall();
						listLoading.Remove(item);
						item.Dispose();
						item = null;
					}
				}
				else
				{
					item.LoadSuccessCall(item.www.assetBundle);
					ResMgr.instance.GetResPool().AddBundle(item.url, item.www.assetBundle);
					listLoading.Remove(item);
					item.Dispose();
					item = null;
				}
			}
		}
		internal void LoadMap(string mapName, MapBack mapBack)
		{
			StartCoroutine(LoadMapToCache(mapName, mapBack));
		}
		private IEnumerator LoadMapToCache(string mapName, MapBack mapBack)
		{
			AsyncOperation loadScene = Application.LoadLevelAsync(mapName);
			yield return loadScene;
			if(mapBack != null) mapBack(mapName);
			mapBack = null;
		}
		internal void AddItem(LoadItem item)
		{
			if(item == null) return;
			for(int i = 0; i < listLoading.Count; i++)
			{
				// A url already loading or waiting gains this request as another listener; the new
				// request's priority and version are not applied.
				if(listLoading[i].url == item.url)
				{
					listLoading[i].listItem.Add(item);
					return;
				}
			}
			for(int i = 0; i < listWait.Count; i++)
			{
				if(listWait[i].url == item.url)
				{
					listWait[i].listItem.Add(item);
					return;
				}
			}
			BinItem binItem = new BinItem();
			binItem.url = item.url;
			binItem.priority = (int)item.priority;
			binItem.version = item.version;
			binItem.listItem.Add(item);
			   
			for(int i = 0; i < listWait.Count; i++)
			{
				// Inserts before the first strictly lower priority, so equal priorities keep
				// arrival order; e.g. waiting [4,2,2] plus 3 gives [4,3,2,2].
				if(listWait[i].priority < binItem.priority)
				{
					listWait.Insert(i, binItem);
					return;
				}
			}
			listWait.Add(binItem);
		}
		internal void RemoveLoadItem(string url)
		{
			for(int i = 0; i < listWait.Count; i++)
			{
				if(listWait[i].url == url)
				{
					listWait[i].Dispose();
					listWait.RemoveAt(i);
					return;
				}
			}
			for(int i = 0; i < listLoading.Count; i++)
			{
				if(listLoading[i].url == url)
				{
					listLoading[i].Dispose();
					listLoading.RemoveAt(i);
					return;
				}
			}
		}
		internal void setMaxTry(int num)
		{
			maxNumTry = num;
		}
		internal void setMaxThread(int num)
		{
			maxNumThread = num;
		}
		internal void ResCollect()
		{
			for(int i = 0; i < listLoading.Count; i++)
			{
				listLoading[i].Dispose();
			}
			listLoading.Clear();
			for(int i = 0; i < listWait.Count; i++)
			{
				listWait[i].Dispose();
			}
			listWait.Clear();
		}
		internal void Dispose()
		{
			ResCollect();
			listLoading = null;
			listWait = null;
			Destroy(this);
		}
	}
}
