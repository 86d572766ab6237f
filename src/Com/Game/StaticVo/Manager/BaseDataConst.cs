/*
 * Builds the lookup from table name strings to row classes. A new dictionary is created on every
 * call, so callers may change their copy freely. Each name here is its class's own name, and
 * Dictionary.Add throws on a repeated key, so listing a table twice fails as soon as the map is
 * built.
 */
using System;
using System.Collections.Generic;

namespace Com.Game.StaticVo.Manager
{
    /// <summary>
    /// 静态数据表名与其数据类的对应关系，BaseDataMgr构造时读取
    /// </summary>
    public class BaseDataConst
    {
        /// <summary>
        /// 表名（数据文件中的[StaticXxxVo]）到行类型；在BaseDataMgr.instance建立期间调用，不可访问instance
        /// </summary>
        public static Dictionary<string, Type> registerClzType()
        {
            Dictionary<string, Type> clzTypes = new Dictionary<string, Type>();
            clzTypes.Add("StaticCardVo", typeof(StaticCardVo));
            clzTypes.Add("StaticMonsterVo", typeof(StaticMonsterVo));
            clzTypes.Add("StaticPropVo", typeof(StaticPropVo));
            clzTypes.Add("StaticNpcVo", typeof(StaticNpcVo));
            clzTypes.Add("StaticLayoutVo", typeof(StaticLayoutVo));
            clzTypes.Add("StaticEventsVo", typeof(StaticEventsVo));
            clzTypes.Add("StaticViewVo", typeof(StaticViewVo));
            clzTypes.Add("StaticEffectVo", typeof(StaticEffectVo));
            clzTypes.Add("StaticPlotVo", typeof(StaticPlotVo));
            clzTypes.Add("StaticGuideVo", typeof(StaticGuideVo));
            clzTypes.Add("StaticTargetVo", typeof(StaticTargetVo));
            clzTypes.Add("StaticGobalVo", typeof(StaticGobalVo));
            clzTypes.Add("StaticPlayerVo", typeof(StaticPlayerVo));
            clzTypes.Add("StaticWeaponVo", typeof(StaticWeaponVo));
            return clzTypes;
        }
    }
}
