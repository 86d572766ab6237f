/*
 * Builds resource paths from a base path and a language set by Init, and looks up per-url version
 * numbers, which default to 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityLoader.Com.Loader
{
	public class VerMgr
	{
		private IDictionary<string, int> dicVersion;
		private string _language = "";
		private string _basePath = "";
		public VerMgr()
		{
			dicVersion = new Dictionary<string, int>();
		}
		
		internal void Init(String basePath, string language)
		{
			// An empty argument leaves both prefixes unchanged.
			if(basePath == null || basePath.Length <= 0) return;
			if(language == null || language.Length <= 0) return;
			_language = language;
			
			string separator = string.Empty;
			// Backslashes become slashes, and one '/' is added only when missing: data\res with cn
			// gives data/res/cn/.
			basePath = basePath.Replace('\\', '/');
			int lastIndex = basePath.LastIndexOf("/");
			if(lastIndex != basePath.Length - 1) separator = "/";
			
			_basePath = basePath + separator + language + "/";
		}
		
		internal int GetVersion(string url)
		{
			if(url == null || url.Length <= 0) return 0;
			return dicVersion.ContainsKey(url) ? dicVersion[url] : 0;
		}
		
		internal string GetNoVersionUrl(string url)
		{
			if(url == null || url.Length <= 0) return string.Empty;
			return _basePath + url;
		}
		
		internal string GetResLocalLoadUrl(string url)
		{
			if(url == null || url.Length <= 0) return string.Empty;
			// Uses only the language, not the base path: ui/icon becomes cn/ui/icon.
			return _language + "/" + url;
		}
		
		internal string GetVersionUrl(string url)
		{
			if(url == null || url.Length <= 0) return string.Empty;
			
			int v = GetVersion(url);
			// Picks '&' when the url already has a query part, else '?'; an unknown url gets v=0.
			if(url.IndexOf("?") != -1)
			{
				return _basePath + url + "&v=" + v;
			}
			else
			{
				return _basePath + url + "?v=" + v;
			}
		}
		
		internal void Dispose()
		{
			_language = null;
			_basePath = null;
			
			dicVersion.Clear();
			dicVersion = null;
		}
	}
}
