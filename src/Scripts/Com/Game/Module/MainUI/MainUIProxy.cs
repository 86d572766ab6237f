/*
 * Holds the main UI's shared state: the props gathered so far, the selected index, which starts at
 * -1, and gold collected this night.
 */
using System.Collections.Generic;

namespace Scripts.Com.Game.Module.MainUI
{
    public class MainUIProxy
    {
        public List<PropData> propDataList;
        public int selectIndex = -1;
        public int currentNightGetGold;

        public MainUIProxy()
        {
            propDataList = new List<PropData>();
        }

        /// <summary>
        /// Linear scan that returns the first prop whose baseAttribute.id matches, or null if none
        /// does.
        /// </summary>
        public PropData FindPropById(string id)
        {
            int count = propDataList.Count;
            for (int i = 0; i < count; i++)
            {
                if (propDataList[i].baseAttribute.id == id)
                {
                    return propDataList[i];
                }
            }
            return null;
        }

    }
}
