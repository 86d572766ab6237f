/*
 * Runtime state of one collected prop: its static definition plus a use count. The fields are
 * public and the class is marked Serializable.
 */
using Com.Game.StaticVo;
using System;

namespace Scripts.Com.Game.Module.MainUI
{
    [Serializable]
    public class PropData
    {
        public StaticPropVo baseAttribute;
        public int curentUseTimes;
        public bool addToProp = false;
        public PropData(StaticPropVo staticPropVo)
        {
            this.baseAttribute = staticPropVo;
        }
    }
}
