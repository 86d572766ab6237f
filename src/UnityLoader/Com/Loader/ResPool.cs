/*
 * Caches loaded objects and AssetBundles in two dictionaries keyed by url string, so later lookups
 * reuse them and later deletes unload them. Adds keep the first entry for a key. The Get*Key
 * methods search by value for the reverse mapping, and ResCollect unloads and empties both
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityLoader.Com.Loader.Item;

namespace UnityLoader.Com.Loader
{
	public class ResPool
	{
		private IDictionary<string, UnityEngine.Object> dicObject;
		private IDictionary<string, AssetBundle> dicBundle;
		
		public ResPool() 
		{
			dicObject = new Dictionary<string, UnityEngine.Object>();
			dicBundle = new Dictionary<string, AssetBundle>();
		}
		
		internal  void AddObject(string url, UnityEngine.Object data)
		{
			// Null data, empty urls and keys already present are ignored, so the first object
			// stored for a url stays.
			if(data == null) return;
			if(url == null || url.Length <= 0) return;
			if(!dicObject.ContainsKey(url)) dicObject.Add(url, data);			
		}
		
		internal  void DelObject(string url)
		{
			bool hasObj = HasObject(url);
			if(!hasObj) return;
			
			// GameObjects are kept out of Resources.UnloadAsset; only other asset types are
			// unloaded here.
			if(dicObject[url] != null && dicObject[url].GetType() != typeof(GameObject))
			{
				Resources.UnloadAsset(dicObject[url]);
			}
			
			dicObject[url] = null;
			dicObject.Remove(url);
		}
		
		internal  bool HasObject(string url)
		{
			if(url == null || url.Length <= 0) return false;
			return dicObject.ContainsKey(url);				
		}
		
		internal UnityEngine.Object GetObject(string url)
		{
			if(!HasObject(url)) return null;
			return dicObject[url];
		}
		
		internal string GetObjectKey(UnityEngine.Object obj)
		{
			// Linear scan comparing each stored value to obj; returns the first matching key, or
			// null when none match.
			foreach(string key in dicObject.Keys)
			{
				if(dicObject[key] == obj)
				{
					return key;
				}	
			}
			return null;
		}
		
		internal  void AddBundle(string url, AssetBundle data)
		{
			if(data == null) return;
			if(url == null || url.Length <= 0) return;
			if(!dicBundle.ContainsKey(url)) dicBundle.Add(url, data);
		}
		
		internal void DelBundle(string url)
		{
			if(!HasBundle(url)) return;
			
			// Unload(false) frees the bundle but leaves objects already loaded from it in memory.
			dicBundle[url].Unload(false);
			dicBundle[url] = null;
			dicBundle.Remove(url);
		}
		
		internal bool HasBundle(string url)
		{
			if(url == null || url.Length <= 0) return false;
			return dicBundle.ContainsKey(url);
		}
		
		internal AssetBundle GetBundle(string url)
		{
			if(!HasBundle(url)) return null;
			return dicBundle[url];
		}
		
		internal string GetBundleKey(AssetBundle data)
		{
			foreach(string key in dicBundle.Keys)
			{
				if(dicBundle[key] == data)
				{
					return key;
				}	
			}
			return null;
		}
		
		internal  void ResCollect()
		{
			// Applies the same unloading rules as DelObject and DelBundle to every entry before
			// both dictionaries are cleared.
			foreach(UnityEngine.Object obj in dicObject.Values)
			{
				if(obj != null && obj.GetType() != typeof(GameObject))
				{
					Resources.UnloadAsset(obj);	
				}	
			}
			dicObject.Clear();
			
			foreach(AssetBundle data in dicBundle.Values)
			{
				if(data != null) data.Unload(false);
			}
			dicBundle.Clear();
		}
		
		internal  void Dispose()
		{
			ResCollect();
			dicObject = null;
			dicBundle = null;
		}		
	}	
}
