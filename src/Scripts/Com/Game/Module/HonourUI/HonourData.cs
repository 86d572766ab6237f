/*
 * Holds one achievement's saved progress and reorders the saved achievement list for display.
 * HonourData serializes only the static target id and looks up the static record lazily.
 * HonourDataProxy works on the array kept in the save handle and writes a sorted copy back before
 * saving.
 */
using Com.Game.StaticVo.Manager;
using Scripts.Com.Game.IO.DataSave;
using System;

namespace Scripts.Com.Game.Module.HonourUI
{
    [Serializable]
    public class HonourData
    {
        public string baseAttributeID;                              //静态数据ID
        /// <summary>
        /// Not serialized: only baseAttributeID is saved, and the record is fetched again from
        /// BaseDataMgr on first access after loading.
        /// </summary>
        [NonSerialized]
        private global::Com.Game.StaticVo.StaticTargetVo _staticTargetVo;   //静态数据
        public int requireTimes = 1;                                //完成目标需要次数
        public int rewardCount;                                     //奖励数量
        public string rewardIcon;                                   //奖励图标id
        public int completeTimes;                                   //当前已完成次数
        public int state;                                           //状态：未完成0、可领取1、已领取2

        /// <summary>
        /// 目标静态数据
        /// </summary>
        public global::Com.Game.StaticVo.StaticTargetVo staticTargetVo
        {
            get
            {
                if (_staticTargetVo == null)
                    _staticTargetVo = BaseDataMgr.instance.GetTargetVo(baseAttributeID);

                return _staticTargetVo;
            }
            set
            {
                // Setting the record also rewrites baseAttributeID, which keeps the saved id in
                // step with it.
                _staticTargetVo = value;
                baseAttributeID = _staticTargetVo.id;
            }
        }
    }

    public class HonourDataProxy
    {
        public HonourData[] honourDataArray;

        int count;

        public HonourDataProxy()
        {
            // Shares the handle's array, so element changes reach the save data directly until
            // SortByProgress replaces the array.
            honourDataArray = SaveDataTools.GameData.GetDataHandle<HonourDataHandle>().baseMessageData.honourDataArray;
        }

        /// <summary>
        /// 按状态对honourDataArray排序并保存
        /// </summary>
        public void SortByProgress()
        {
            // Three-way partition: PASS items fill from the front in their original order, state-2
            // items fill from the back and so end up reversed, and the rest go in between in
            // original order. For example, states [0, 2, PASS, 2, PASS] for items a–e give [c, e,
            // a, d, b].
            count = honourDataArray.Length;
            //重新排序
            HonourData[] sortedArray = new HonourData[count];
            int index = 0;
            int endIndex = count - 1;
            System.Collections.Generic.List<HonourData> tempList = new System.Collections.Generic.List<HonourData>();
            for (int i = 0; i < count; i++)
            {
                if (honourDataArray[i].state == TaskState.PASS)
                {
                    //可以完成的任务
                    sortedArray[index] = honourDataArray[i];
                    index++;
                }
                else if (honourDataArray[i].state == 2)
                {
                    //领取的任务
                    sortedArray[endIndex] = honourDataArray[i];
                    endIndex--;
                }
                else
                {
                    //info.state == 0会走这里
                    tempList.Add(honourDataArray[i]);
                }
            }

            // The free slots between index and endIndex equal the number of remaining items, so
            // every slot is filled.
            count = tempList.Count;
            for (int i = 0; i < count; i++)
            {
                sortedArray[index] = tempList[i];
                index++;
            }

            honourDataArray = sortedArray;
            // Written back to the handle so the saved order matches, then saved to storage.
            SaveDataTools.GameData.GetDataHandle<HonourDataHandle>().baseMessageData.honourDataArray = sortedArray;
            SaveDataTools.GameData.Save<HonourDataHandle>();
        }
    }
}
