/*
 * Loads a map scene for a BaseMap, either by first loading its asset bundle or straight from local
 * data. Both paths stop the map's rendering, store the map name and callbacks in fields, and end
 * in loadSceneFinishBack. That method frees unused assets, re-enables the local player's
 * controller and reports completion. Only one load is tracked at a time, since a new call
 * overwrites the stored callbacks.
 */
using System;
using UnityBase.Com.Base.Display.Character;
using UnityEngine;
using UnityLoader.Com.Loader;
using UnityLoader.Com.Loader.Consts;
namespace UnityBase.Com.Base
{
	public class MapParser
	{
		public string mapName;

		public float mapSizeX;

		public float mapSizeZ;

		private MapCallback callback;

		private MapCallback errorCallback;

		private MapProgressCallback progressCallback;

		private BaseMap map;

		public MapParser(BaseMap map)
		{
			this.map = map;
		}

		public void LoadMap(string url, string mapName, MapCallback callback = null, MapProgressCallback progressCallback = null, MapCallback errorCallback = null)
		{
			this.map.stopRender();
			this.mapName = mapName;
			this.callback = callback;
			this.progressCallback = progressCallback;
			this.errorCallback = errorCallback;
			// The bundle is requested at high priority. On success the scene itself is then loaded
			// by name; on failure only errorCallback runs and callback is never called.
			ResMgr.instance.LoadBundle(url, ResPriorityType.HIGH, new LoadFinishBack(this.loadSuccess), new LoadProgressBack(this.loadProgress), new LoadFinishBack(this.loadError));
		}

		private void loadSuccess(string url, AssetBundle data)
		{
			ResMgr.instance.LoadMap(this.mapName, new MapBack(this.loadSceneFinishBack));
		}

		private void loadProgress(string url, float progress)
		{
			if (this.progressCallback != null)
			{
				this.progressCallback(this.mapName, progress);
			}
		}

		private void loadError(string url, AssetBundle data)
		{
			if (this.errorCallback != null)
			{
				this.errorCallback(this.mapName);
			}
		}

		/// <summary>
		/// Skips the bundle step; the progress and error callbacks are not reset here and this path
		/// never calls them.
		/// </summary>
		public void LoadMapLocal(string mapName, MapCallback callback = null)
		{
			this.map.stopRender();
			this.mapName = mapName;
			this.callback = callback;
			ResMgr.instance.LoadMap(mapName, new MapBack(this.loadSceneFinishBack));
		}

		private void loadSceneFinishBack(string mapName)
		{
			// Clears assets left over from the previous scene and forces a collection before the
			// caller is told loading has finished.
			Resources.UnloadUnusedAssets();
			GC.Collect();
			if (this.map.me != null)
			{
				this.map.me.getControler().setEnable(true);
			}
			if (this.callback != null)
			{
				this.callback(mapName);
			}
		}
	}
}
