/*
 * Builds the saved achievement list from BaseDataMgr's target records, one HonourData per record
 * in dictionary enumeration order. For a fixed set of target types, condition is parsed as the
 * required count. The reward is a "kind|count" string whose first field chooses the icon.
 * UpdateData rebuilds the array against the current table, reusing saved entries matched by id so
 * their stored fields such as state carry over, and dropping entries whose target is gone.
 * GetAvailAbleNum counts the entries in the PASS state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SaveDataTools;

using Com.Game.StaticVo.Manager;
using Scripts.Com.Game.Vo;
using Scripts.Com.Game.IO;
using Com.Game.StaticVo;
using Scripts.Com.Game.Module.HonourUI;


namespace Scripts.Com.Game.IO.DataSave
{
    public class HonourDataHandle : DataHandle<HonourDataMessage>
    {

        

        public HonourDataHandle():base()
        {

        }

        public override void Initialize()
        {
            baseMessageData = new HonourDataMessage();
            int count = BaseDataMgr.instance.TargetData().Count;
            HonourData[] honourDataArray = new HonourData[count];
            Dictionary<string, object> targetDictionary = BaseDataMgr.instance.TargetData();
            for (int i = 0; i < count; i++)
            {
                HonourData honourData = new HonourData();
                // ElementAt walks the dictionary's enumeration for each i, so slot i follows
                // enumeration order.
                KeyValuePair<string, object> data = targetDictionary.ElementAt(i);

                StaticTargetVo staticTargetVo = (StaticTargetVo)data.Value;

                honourData.staticTargetVo = staticTargetVo;

                // Only types 2, 3, 4, 6, 11 and 12 get requireTimes, and int.Parse throws if their
                // condition is not an integer; other types keep the default.
                if (staticTargetVo.type == 2 || staticTargetVo.type == 3 || staticTargetVo.type == 4 || staticTargetVo.type == 6 || staticTargetVo.type == 11 || staticTargetVo.type == 12)
                {
                    honourData.requireTimes = int.Parse(staticTargetVo.condition);
                }

                // For example, "1|50" gives Diamond and 50, and "2|100" gives Gold and 100. Any
                // first field other than "1" gives Gold, and a reward without '|' throws when
                // reading index 1.
                string[] rewardStr = staticTargetVo.reward.Split('|');

                if (rewardStr[0] == "1")//1表示钻石
                {
                    honourData.rewardIcon = "Diamond";
                }
                else//2表示金币
                {
                    honourData.rewardIcon = "Gold";
                }

                honourData.rewardCount = int.Parse(rewardStr[1]);

                honourDataArray[i] = honourData;
            }

            baseMessageData.honourDataArray = honourDataArray;

            base.Initialize();
        }

        public override void UpdateData()
        {
            int count = BaseDataMgr.instance.TargetData().Count;
            HonourData[] honourDataArray = new HonourData[count];
            Dictionary<string, object> targetDictionary = BaseDataMgr.instance.TargetData();
            for (int i = 0; i < count; i++)
            {

                KeyValuePair<string, object> data = targetDictionary.ElementAt(i);

                StaticTargetVo staticTargetVo = (StaticTargetVo)data.Value;

                // The lookup runs against the old saved array, which is replaced only after the
                // loop.
                HonourData honourData = ContiansHonourData(staticTargetVo.id);

                if (honourData == null)
                {
                    // Targets not yet saved are built exactly as in Initialize.
                    honourData = new HonourData();
                    honourData.staticTargetVo = staticTargetVo;

                    if (staticTargetVo.type == 2 || staticTargetVo.type == 3 || staticTargetVo.type == 4 || staticTargetVo.type == 6 || staticTargetVo.type == 11 || staticTargetVo.type == 12)
                    {
                        honourData.requireTimes = int.Parse(staticTargetVo.condition);
                    }

                    string[] rewardStr = staticTargetVo.reward.Split('|');

                    if (rewardStr[0] == "1")//1表示钻石
                    {
                        honourData.rewardIcon = "Diamond";
                    }
                    else//2表示金币
                    {
                        honourData.rewardIcon = "Gold";
                    }

                    honourData.rewardCount = int.Parse(rewardStr[1]);

                    honourDataArray[i] = honourData;
                }
                else
                {
                    // A reused entry keeps its saved staticTargetVo, requireTimes and reward
                    // values rather than taking the table's current ones.
                    honourDataArray[i] = honourData;
                }
                

                
            }

            baseMessageData.honourDataArray = honourDataArray;


            base.UpdateData();
        }





        public HonourData ContiansHonourData(string id)
        {
            // Returns the first entry whose baseAttributeID matches, or null.
            int count = baseMessageData.honourDataArray.Length;
            for (int i = 0; i < count; i++)
            {
                if (baseMessageData.honourDataArray[i].baseAttributeID == id)
                {
                    return baseMessageData.honourDataArray[i];
                }

            }
            return null;
        }



        public override void Load()
        {
            base.Load();
        }

        public override bool Save()
        {
            return base.Save();
        }

        public int GetAvailAbleNum()
        {
            int availableNum = 0;
            int count = baseMessageData.honourDataArray.Length;
            for(int i=0;i<count;i++)
            {
                // Only entries whose state equals TaskState.PASS are counted.
                if(baseMessageData.honourDataArray[i].state==(int)TaskState.PASS)
                {
                    availableNum++;
                }
            }
            return availableNum;
        }

    }

    [System.Serializable]
    public class HonourDataMessage : BaseMessageData
    {
        public HonourData[] honourDataArray;
    }

    

}
