using System;
using UnityEngine;
using UnityLoader.Com.Loader.Consts;
using UnityLoader.Com.Loader.Item;

namespace UnityLoader.Com.Loader
{
	/// <summary>
	/// 资源加载管理类,提供二进制文件下载加载，本地化资源加载功能，进度监听，回调，销毁，释放，场景跳转等功能
	/// </summary>
	public class ResMgr
	{
		public static ResMgr instance = instance == null ? new ResMgr() : instance;
		private BinLoadControler _binLoadControler;
		private VerMgr _verMgr;
		private ResPool _resPool;
		/// <summary>
		///构造函数 .
		/// </summary>
		public ResMgr()
		{
			_verMgr = new VerMgr();
			_resPool = new ResPool();
		}
		
		/// <summary>
		/// 获取二进制加载控制器
		/// <returns>返回二进制加载控制器 .</returns>
		/// </summary>
		public BinLoadControler GetBinLoadControler()
		{
			return _binLoadControler;
		}
		/// <summary>
		///获取版本管理器
		/// <returns>返回版本管理器 .</returns>
		/// </summary>
		public VerMgr GetVerMgr()
		{
			return _verMgr;
		}
		/// <summary>
		/// 获取资源池.
		/// <returns>返回资源池 .</returns>
		/// </summary>
		public ResPool GetResPool()
		{
			return _resPool;
		}
		
		/// <summary>
		/// 初始化二进制资源工作.
		/// <param name="binLoadControler"> 二进制加载控制器 .</param>
		/// <param name="numThread"> 默认最大线程 每线程可加载一个资源.</param>
		/// <param name="numTry"> 文件加载失败后再次下载的最大次数 .</param>
		/// </summary>
		public void InitBin(BinLoadControler binLoadControler, int numThread, int numTry)
		{
			if(_binLoadControler != null) return;
			_binLoadControler = binLoadControler;
			_binLoadControler.setMaxThread(numThread);
			_binLoadControler.setMaxTry(numTry);
		}
		
		/// <summary>
		/// 初始化版本文件存储.
		/// <param name="basePath"> 版本文件基础路径 .</param>
		/// <param name="language"> 语言 .</param>
		/// </summary>
		public void InitVer(String basePath, string language)
		{
			_verMgr.Init(basePath, language);
		}
		
		/// <summary>
		/// 备用，初始化资源池.
		/// </summary>
		public void InitPool()
		{
		}
		/// <summary>
		/// 加载二进制资源.
		/// <param name="url"> 资源url .</param>
		/// <param name="priority"> 资源优先等级 .</param>
		/// <param name="loadSuccess"> 加载成功回调.</param>
		/// <param name="loadProgress"> 加载进度回调.</param>
		/// <param name="loadError"> 加载失败回调.</param>
		/// </summary>
		public void LoadBundle(string url, ResPriorityType priority = ResPriorityType.LOW, LoadFinishBack loadSuccess = null, LoadProgressBack loadProgress = null, LoadFinishBack loadError = null)
		{
			if(url == null || url.Length <= 0) return;
			
			int version = _verMgr.GetVersion(url);
			url = _verMgr.GetNoVersionUrl(url);
			if(_resPool.HasBundle(url))
			{
				if(loadSuccess != null) loadSuccess(url, _resPool.GetBundle(url));
			}
			else
			{
				LoadItem item = new LoadItem();
				item.url = url;
				item.priority = priority;
				item.version = version;
				item.loadSuccess = loadSuccess;
				item.loadProgress = loadProgress;
				item.loadError = loadError;
				
				_binLoadControler.AddItem(item);
			}
		}
		
		/// <summary>
		/// 移除二进制资源加载.
		/// <param name="url"> 二进制资源url .</param>
		/// </summary>
		public void RemoveLoadBundle(string url)
		{
			if(url == null || url.Length <= 0) return;			
			
			url = _verMgr.GetNoVersionUrl(url);
			_binLoadControler.RemoveLoadItem(url);
		}
		
		/// <summary>
		/// 根据AssetBundle对象销毁.
		/// <param name="data"> AssetBundle对象对象 .</param>
		/// </summary>
		public void UnloadBundle(AssetBundle data)
		{
			string key = _resPool.GetBundleKey(data);
			if(key == null || key.Length <= 0)
			{
				data.Unload(false);
				data = null;
			}
			else
			{
				_resPool.DelBundle(key);
			}
		}
		/// <summary>
		/// 根据AssetBundle对象的url销毁.
		/// <param name="url"> AssetBundle对应的url .</param>
		/// </summary>
		public void UnloadBundle(string url)
		{
			if(url == null || url.Length <= 0) return;	
			
			url = _verMgr.GetNoVersionUrl(url);
			if(_resPool.HasBundle(url))
			{
				_resPool.DelBundle(url);
			}
			else
			{
				_binLoadControler.RemoveLoadItem(url);
			}
		}		
		/// <summary>
		/// 获取资源.
		/// <param name="data"> AssetBundle二进制资源 .</param>
		/// <param name="url"> 子资源url .</param>
		/// </summary>
		public UnityEngine.Object Load(AssetBundle data, string url)
		{
			string key = _resPool.GetBundleKey(data);
			if(key == null || key.Length <= 0)
			{
				if(url == null || url.Length <= 0)
				{
					return data.mainAsset;
				}
				else
				{
					return data.Load(url);
				}	
			}
			else
			{
				string subKey;
				if(url == null || url.Length <= 0)
				{
					subKey = key;
				}
				else
				{
					subKey = key + "/" + url;
				}
				if(_resPool.HasObject(subKey))
				{
					return _resPool.GetObject(subKey);
				}
				
				UnityEngine.Object newObj;
				if(url == null || url.Length <= 0)
				{
					newObj = data.mainAsset;
				}
				else
				{
					newObj = data.Load(url);
				}
				_resPool.AddObject(subKey, newObj);
				return newObj;
			}
		}
		/// <summary>
		/// 获取本地化资源.
		/// <param name="url"> 本地化资源url  不包含本地化语言路径 .</param>
		/// </summary>
		public UnityEngine.Object LocalLoad(string url)
		{
			if(url == null || url.Length <= 0) return null;
			
			url = _verMgr.GetResLocalLoadUrl(url);
			if(_resPool.HasObject(url))
			{
				return _resPool.GetObject(url);
			}
			else
			{
				Debug.Log(".....................加载....." + url);
				UnityEngine.Object newObj = Resources.Load(url);
				_resPool.AddObject(url, newObj);
				return newObj;
			}
		}
		/// <summary>
		/// 销毁本地化资源.
		/// <param name="obj"> Object对象 .</param>
		/// </summary>
		public void UnloadObject(UnityEngine.Object obj)
		{
			string key = _resPool.GetObjectKey(obj);
			if(key != null && key.Length > 0)
			{
				_resPool.DelObject(key);
			}
			else
			{
				if(obj.GetType() != typeof(GameObject))
				{
					Resources.UnloadAsset(obj);	
				}
				obj = null;
			}	
			Resources.UnloadUnusedAssets();
		}
		/// <summary>
		/// 根据url销毁本地化资源.
		/// <param name="url"> 资源url .</param>
		/// </summary>
		public void UnloadObject(string url)
		{
			if(url == null || url.Length <= 0) return;
			
			url = _verMgr.GetResLocalLoadUrl(url);
			Debug.Log(".....................销毁....." + url);
			_resPool.DelObject(url);
			Resources.UnloadUnusedAssets();
		}
		/// <summary>
		/// 场景加载.
		/// <param name="mapName"> 本地化场景路径 .</param>
		/// <param name="mapBack"> 场景加载成功回调 .</param>
		/// </summary>
		public void LoadMap(string mapName, MapBack mapBack)
		{
			if(mapName == null || mapName.Length <= 0) return;
			Debug.Log(".....................加载场景....." + mapName);
			_binLoadControler.LoadMap(mapName, mapBack);
		}
		
		/// <summary>
		///资源释放 释放管理器中所有对象.
		/// </summary>
		public void ResCollect()
		{
			_binLoadControler.ResCollect();
			_resPool.ResCollect();
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
				
		/// <summary>
		/// 销毁管理器.
		/// </summary>
		public void Dispose()
		{
			_binLoadControler.Dispose();
			_binLoadControler = null;
			_verMgr.Dispose();
			_verMgr = null;
			_resPool.Dispose();
			_resPool = null;
		}
	}
}
