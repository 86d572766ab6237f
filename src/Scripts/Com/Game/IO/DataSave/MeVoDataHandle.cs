/*
 * Persists the player's money (diamond), gold and power counts and mirrors them into the MeVo
 * singleton. Initialize seeds both from the UIConst starting values, Load copies the saved values
 * into MeVo, and Save copies MeVo's values back before writing. During play MeVo holds the live
 * values, which reach the save only through Save.
 */
using System;
using SaveDataTools;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.Vo;



namespace Scripts.Com.Game.IO.DataSave
{
    public class MeVoDataHandle : DataHandle<MeData>
    {
        public MeVoDataHandle():base()
        {

        }

        public override void Initialize()
        {
            baseMessageData = new MeData();
            baseMessageData.money = UIConst.primeDiamond;//初始钻石个数
            baseMessageData.gold = UIConst.primeGold;//初始金币个数
            baseMessageData.power = UIConst.primePrower;//初始体力值个数
            // The timestamp is in DateTime ticks (100 ns units) of local time and is set only
            // here.
            baseMessageData.lastCheckTime = DateTime.Now.Ticks;//收集工资时使用

            MeVo.instance.money = baseMessageData.money;
            MeVo.instance.gold = baseMessageData.gold;
            MeVo.instance.power = baseMessageData.power;

            base.Initialize();
        }

        public override void Load()
        {
            base.Load();

            MeVo.instance.money = baseMessageData.money;
            MeVo.instance.gold = baseMessageData.gold;
            MeVo.instance.power = baseMessageData.power;
        }

        /// <summary>
        /// 升级时保存刚读出的数据，MeVo在Load之后才更新
        /// </summary>
        public override void UpdateData()
        {
            // Calling base.Save rather than this class's Save skips the copy from MeVo.
            base.Save();
        }

        public override bool Save()
        {
            baseMessageData.money = MeVo.instance.money;
            baseMessageData.gold = MeVo.instance.gold;
            baseMessageData.power = MeVo.instance.power;
            return base.Save();
        }
    }

    [System.Serializable]
    public class MeData : BaseMessageData
    {
        public int money;
        public int gold;
        public int power;

        public long lastCheckTime;
    }


}
