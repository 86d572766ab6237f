/*
 * A sample handler for an int and a list of ints. Fresh data holds testData 999 and intList [888].
 * Every Save through this class first overwrites testData with 1111111, so a saved copy holds that
 * value rather than 999.
 */
using System;
using System.Collections.Generic;
using SaveDataTools;

namespace Scripts.Com.Game.IO.DataSave
{
    public class Test : DataHandle<MeData1>
    {
        public Test() : base()
        {

        }

        public override void Initialize()
        {
            baseMessageData = new MeData1();
            baseMessageData.testData = 999;
            baseMessageData.intList = new List<int>();
            baseMessageData.intList.Add(888);
            base.Initialize();
        }

        public override void UpdateData()
        {
            base.UpdateData();
        }

        public override void Load()
        {
            base.Load();
        }



        public override bool Save()
        {
            baseMessageData.testData = 1111111;
            return base.Save();
        }
    }

    [System.Serializable]
    public class MeData1 : BaseMessageData
    {
        public int testData;
        public List<int> intList;
    }


}
