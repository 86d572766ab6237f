/*
 * Tracks resource locations that must be unloaded later, grouped by tag, and unloads them through
 * ResMgr. RelaseeTag unloads a whole tag's list at once and forgets the tag. EnqueueLocation
 * defers single locations, which Update drains on every TimeMgr update. The instance comes from
 * the Instance base, and its constructor subscribes Update to TimeMgr.
 */
using System.Collections.Generic;
using Scripts.Com.Game.Vo;
using SaveDataTools;
using Scripts.Com.Game.IO;
using Scripts.Com.Game.IO.DataSave;
using UnityLoader.Com.Loader;
using System.Collections;

namespace Scripts.Com.Game.Module
{
    /// <summary>
    /// 用来管理资源中需要回收的。
    /// </summary>
    public class ResourcePositionManager : Instance<ResourcePositionManager>
    {
        /// <summary>
        /// Maps each tag to its locations; a list may hold the same location twice, and each entry
        /// is unloaded.
        /// </summary>
        public Dictionary<string, List<string>> locationMap;

        public Queue<string> relaseQueue = new Queue<string>();

        public ResourcePositionManager()
        {
            locationMap = new Dictionary<string, List<string>>();

            TimeMgr.instance.UpdateEvent += Update;
        }

        public void Update()
        {
            // Drains the whole queue in one call, so everything queued since the last update is
            // unloaded together.
            while (relaseQueue.Count != 0)
            {
                ResMgr.instance.UnloadObject(relaseQueue.Dequeue());
            }
        }


        /// <summary>
        /// 添加Releas到删除队列
        /// </summary>
        /// <param name="location"></param>
        public void EnqueueLocation(string location)
        {
            relaseQueue.Enqueue(location);
        }

        //添加资源地址
        public void AddPosition(string tag, string location)
        {
            if (locationMap.ContainsKey(tag))
            {
                locationMap[tag].Add(location);
            }
            else
            {
                locationMap.Add(tag, new List<string>());
                locationMap[tag].Add(location);
            }
        }

        //根据标签释放资源
        public void RelaseeTag(string tag)
        {
            // An unknown tag does nothing.
            if (locationMap.ContainsKey(tag))
            {
                RelaseLocationList(locationMap[tag]);
                locationMap.Remove(tag);
            }
        }

        //释放一个表的资源
        void RelaseLocationList(List<string> listString)
        {
            int cnt = listString.Count;
            for (int i = 0; i < cnt; ++i)
            {
                ResMgr.instance.UnloadObject(listString[i]);
            }

        }


        ~ResourcePositionManager()
        {
            locationMap.Clear();
            locationMap = null;
        }
    }
}
