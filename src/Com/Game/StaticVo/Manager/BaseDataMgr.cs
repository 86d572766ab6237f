/*
 * Holds the static game tables, indexed first by a VO type name and then by row id, and offers
 * typed lookups over them. The constructor loads the name-to-Type map from BaseDataConst, and init
 * must supply the nested dictionary before any table accessor runs; until then data is null and
 * every accessor throws. Each table method reads one fixed name from data, and the matching Get
 * method turns a row into its VO type or returns null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Com.Game.StaticVo.Manager
{
    public class BaseDataMgr
    {
        /// <summary>
        /// While static fields are being set up, instance is still null, so this always creates one
        /// shared manager and runs the constructor when the class is first used.
        /// </summary>
        public static BaseDataMgr instance = instance == null ? new BaseDataMgr() : instance;
        /// <summary>
        /// Maps a class name to its Type; getClzType returns null for names that were never
        /// registered.
        /// </summary>
        private Dictionary<string, Type> clzTypeData;
        /// <summary>
        /// The outer key is a VO class name such as "StaticCardVo", and the inner key is a row id.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> data;

        public BaseDataMgr()
        {
            clzTypeData = BaseDataConst.registerClzType();
        }

        public Type getClzType(string clzType)
        {
            // An unknown name returns null, but a null name throws from ContainsKey.
            return clzTypeData.ContainsKey(clzType) ? clzTypeData[clzType] : null;
        }

        public void init(object data)
        {
            // The cast throws InvalidCastException if the argument has any other shape. The same
            // dictionary object is kept, so the caller's later edits show up here, and a second
            // init replaces every table.
            this.data = (Dictionary<string, Dictionary<string, object>>)data;
        }

        public Dictionary<string, object> CardData()
        {
            // A table name missing from data throws KeyNotFoundException rather than returning
            // null.
            return data["StaticCardVo"];
        }

        public StaticCardVo GetCardVo(string id)
        {
            // A null or empty id returns before data is read, so this check works even before
            // init.
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            // If id "101" holds a StaticCardVo, that object is returned. If it holds another type,
            // the as cast gives null, and an absent id also gives null.
            return CardData().ContainsKey(id) ? CardData()[id] as StaticCardVo : null;
        }

        public Dictionary<string, object> MonsterData()
        {
            return data["StaticMonsterVo"];
        }

        public StaticMonsterVo GetMonsterVo(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            // Same pattern for monsters: empty, unknown or wrongly typed rows all give null.
            return MonsterData().ContainsKey(id) ? MonsterData()[id] as StaticMonsterVo : null;
        }

        public Dictionary<string, object> PropData()
        {
            return data["StaticPropVo"];
        }

        public StaticPropVo GetPropVo(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            return PropData().ContainsKey(id) ? PropData()[id] as StaticPropVo : null;
        }

        public Dictionary<string, object> NPCData()
        {
            return data["StaticNpcVo"];
        }

        public StaticNpcVo GetNPCVo(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            return NPCData().ContainsKey(id) ? NPCData()[id] as StaticNpcVo : null;
        }

        public Dictionary<string, object> LayoutData()
        {
            return data["StaticLayoutVo"];
        }

        public StaticLayoutVo GetLayoutVo(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            return LayoutData().ContainsKey(id) ? LayoutData()[id] as StaticLayoutVo : null;
        }

        public Dictionary<string, object> EventsData()
        {
            return data["StaticEventsVo"];
        }

        public StaticEventsVo GetEventsVo(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            // Event rows follow the same lookup; callers cannot tell a missing id from a row of
            // the wrong type.
            return EventsData().ContainsKey(id) ? EventsData()[id] as StaticEventsVo : null;
        }

        public Dictionary<string, object> ViewData()
        {
            return data["StaticViewVo"];
        }

        public StaticViewVo GetViewVo(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            return ViewData().ContainsKey(id) ? ViewData()[id] as StaticViewVo : null;
        }

        public Dictionary<string, object> EffectData()
        {
            return data["StaticEffectVo"];
        }

        public StaticEffectVo GetEffectVo(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            return EffectData().ContainsKey(id) ? EffectData()[id] as StaticEffectVo : null;
        }

        public Dictionary<string, object> PlotData()
        {
            return data["StaticPlotVo"];
        }

        public StaticPlotVo GetPlotVo(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            return PlotData().ContainsKey(id) ? PlotData()[id] as StaticPlotVo : null;
        }

        public Dictionary<string, object> GuideData()
        {
            return data["StaticGuideVo"];
        }

        public StaticGuideVo GetGuideVo(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            return GuideData().ContainsKey(id) ? GuideData()[id] as StaticGuideVo : null;
        }

        public Dictionary<string, object> TargetData()
        {
            return data["StaticTargetVo"];
        }

        public StaticTargetVo GetTargetVo(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            return TargetData().ContainsKey(id) ? TargetData()[id] as StaticTargetVo : null;
        }

        public Dictionary<string, object> GobalData()
        {
            // The key keeps the spelling "StaticGobalVo", so the loaded data must use that exact
            // name.
            return data["StaticGobalVo"];
        }

        public StaticGobalVo GetGobalVo(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            return GobalData().ContainsKey(id) ? GobalData()[id] as StaticGobalVo : null;
        }

        public Dictionary<string, object> PlayerData()
        {
            return data["StaticPlayerVo"];
        }

        public StaticPlayerVo GetPlayerVo(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            // MeVo.Init passes the card's playerId here and reads the result at once, so a null
            // return makes it throw.
            return PlayerData().ContainsKey(id) ? PlayerData()[id] as StaticPlayerVo : null;
        }

        public Dictionary<string, object> WeaponData()
        {
            return data["StaticWeaponVo"];
        }

        public StaticWeaponVo GetWeaponVo(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            // The weapon table is looked up under "StaticWeaponVo"; MeVo reads the selected weapon
            // through the pack controller instead.
            return WeaponData().ContainsKey(id) ? WeaponData()[id] as StaticWeaponVo : null;
        }
    }
}
