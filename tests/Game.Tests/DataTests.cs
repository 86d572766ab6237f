/*
 * Checks the shipped static data and how it is loaded. The first test deserializes the binary data
 * file into a dictionary of table name to id to row. It hands that dictionary to BaseDataMgr and
 * reads rows back through its lookups. The second test reads the res settings from the Config
 * asset and initialises ResMgr with them. It then checks that LocalLoad keeps serving a pooled
 * asset until UnloadObject drops it.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Com.Game.StaticVo;
using Com.Game.StaticVo.Manager;
using Scripts.Com.Game.Utils;
using UnityEngine;
using UnityLoader.Com.Loader;
using Xunit;

namespace Game.Tests
{
    public class DataTests
    {
        /// <summary>
        /// Assert.Equal compares sequences in order, so the tables must be listed in the order the
        /// data file holds them.
        /// </summary>
        private static readonly string[] tables =
        {
            "StaticCardVo", "StaticMonsterVo", "StaticPropVo", "StaticNpcVo", "StaticLayoutVo", "StaticEventsVo", "StaticViewVo",
            "StaticEffectVo", "StaticPlotVo", "StaticGuideVo", "StaticTargetVo", "StaticGobalVo", "StaticPlayerVo", "StaticWeaponVo",
        };

        [Fact]
        public void TheShippedDataLoadsIntoBaseDataMgr()
        {
            byte[] bytes = File.ReadAllBytes(Path.Combine(Resources.root, "zh_CN", "Datas", "BinaryData.bytes"));
            object data = SerializerUtils.binaryDerialize(bytes);
            BaseDataMgr.instance.init(data);

            // The cast shows the shape binaryDerialize gives this file: table name, then row id,
            // then row.
            Assert.Equal(tables, ((Dictionary<string, Dictionary<string, object>>)data).Keys);
            Assert.Equal(new[] { "10001", "10002", "10003", "10004", "10005", "10006", "10007", "10008", "20001", "20002", "20003" },
                BaseDataMgr.instance.CardData().Keys);
            Assert.Equal(new[] { "1001", "1002", "1003", "2001", "3001", "4001" }, BaseDataMgr.instance.WeaponData().Keys);

            StaticCardVo challenge = BaseDataMgr.instance.GetCardVo("10007");
            Assert.Equal("10007", challenge.id);
            Assert.Equal(1, challenge.card);
            Assert.Equal(1, challenge.type);
            Assert.Equal("2|100;3|2", challenge.hideOpenConditions);
            Assert.Equal("", BaseDataMgr.instance.GetCardVo("20001").closePlot);
            Assert.Equal(1.5f, BaseDataMgr.instance.GetWeaponVo("1001").attackRadius);
            Assert.Equal("1002", BaseDataMgr.instance.GetWeaponVo("1001").upWeaponId);
            Assert.Equal("BID00000114|2", BaseDataMgr.instance.GetGobalVo("8").value);
            // An unknown id and an empty id both give null rather than an exception.
            Assert.Null(BaseDataMgr.instance.GetCardVo("99999"));
            Assert.Null(BaseDataMgr.instance.GetWeaponVo(""));
        }

        [Fact]
        public void LocalLoadServesTheDataFromItsPoolUntilUnloaded()
        {
            XmlDocument config = new XmlDocument();
            config.LoadXml(((TextAsset)Resources.Load("Config")).text);
            XmlElement res = (XmlElement)config.SelectSingleNode("config").SelectSingleNode("res");
            Assert.Equal("zh_CN", res.GetAttribute("language"));
            ResMgr.instance.InitVer(res.GetAttribute("basePath"), res.GetAttribute("language"));

            TextAsset first = (TextAsset)ResMgr.instance.LocalLoad("Datas/BinaryData");
            Assert.NotNull(first);
            // Unloading through Resources does not evict the asset from ResMgr's pool, so the next
            // LocalLoad returns the same object.
            Resources.UnloadAsset(first);
            Assert.Same(first, ResMgr.instance.LocalLoad("Datas/BinaryData"));

            ResMgr.instance.UnloadObject("Datas/BinaryData");
            // Only UnloadObject makes LocalLoad load a new instance, which must hold the same
            // bytes as the first.
            TextAsset again = (TextAsset)ResMgr.instance.LocalLoad("Datas/BinaryData");
            Assert.NotSame(first, again);
            Assert.Equal(first.bytes, again.bytes);
        }
    }
}
