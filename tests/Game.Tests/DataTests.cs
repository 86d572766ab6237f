using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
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
        private static readonly string[] tables =
        {
            "StaticCardVo", "StaticMonsterVo", "StaticPropVo", "StaticNpcVo", "StaticLayoutVo", "StaticEventsVo", "StaticViewVo",
            "StaticEffectVo", "StaticPlotVo", "StaticGuideVo", "StaticTargetVo", "StaticGobalVo", "StaticPlayerVo", "StaticWeaponVo",
        };

        private static Dictionary<string, Dictionary<string, object>> Read(string text)
        {
            return (Dictionary<string, Dictionary<string, object>>)SerializerUtils.binaryDerialize(Encoding.UTF8.GetBytes(text));
        }

        [Fact]
        public void TheShippedDataLoadsIntoBaseDataMgr()
        {
            byte[] bytes = File.ReadAllBytes(Path.Combine(Resources.root, "zh_CN", "Datas", "BinaryData.bytes"));
            object data = SerializerUtils.binaryDerialize(bytes);
            BaseDataMgr.instance.init(data);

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
            Assert.Null(BaseDataMgr.instance.GetCardVo("99999"));
            Assert.Null(BaseDataMgr.instance.GetWeaponVo(""));
        }

        [Fact]
        public void RowsTakeTheirFieldTypesAndSkipCommentsBomAndCarriageReturns()
        {
            var data = Read("\uFEFF# comment\r\n\r\n[StaticViewVo]\r\nid\ttype\tisStar\tview\n7\t\ttrue\t\n\n[StaticLayoutVo]\nid\tpos\tisActive\n# inside a block\nL1\t1,2,3\tFalse\n");

            StaticViewVo view = (StaticViewVo)data["StaticViewVo"]["7"];
            Assert.Equal(0, view.type);
            Assert.True(view.isStar);
            Assert.Equal("", view.view);
            Assert.Equal("", view.num);
            Assert.False(((StaticLayoutVo)data["StaticLayoutVo"]["L1"]).isActive);
            Assert.Empty(data["StaticCardVo"]);
            Assert.Equal(tables.Length, data.Count);
        }

        [Fact]
        public void AMalformedFileNamesTheTableAndLine()
        {
            var cases = new[]
            {
                ("[StaticGobalVo]\nid\tvalue\n5\ta\tb\n", "line 3 [StaticGobalVo]: 3 cells"),
                ("\n[StaticGobalVo]\nid\tvalu\n", "line 3 [StaticGobalVo]: unknown field 'valu'"),
                ("[StaticCardVo]\nid\tcard\n10001\tone\n", "line 3 [StaticCardVo]: bad Int32 'one'"),
                ("[StaticWeaponVo]\nweaponId\tattackRadius\n1001\t1,5\n", "line 3 [StaticWeaponVo]: bad Single '1,5'"),
                ("[StaticFooVo]\nid\n", "line 1 [StaticFooVo]: unknown table"),
                ("[StaticGobalVo]\nvalue\n", "line 2 [StaticGobalVo]: no 'id' column"),
                ("[StaticGobalVo]\nid\tvalue\n5\ta\n5\tb\n", "line 4 [StaticGobalVo]: id '5' appears twice"),
                ("id\tvalue\n", "line 1 []"),
            };
            foreach (var (text, message) in cases)
            {
                FormatException error = Assert.Throws<FormatException>(() => Read(text));
                Assert.Contains(message, error.Message);
            }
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
            Resources.UnloadAsset(first);
            Assert.Same(first, ResMgr.instance.LocalLoad("Datas/BinaryData"));

            ResMgr.instance.UnloadObject("Datas/BinaryData");
            TextAsset again = (TextAsset)ResMgr.instance.LocalLoad("Datas/BinaryData");
            Assert.NotSame(first, again);
            Assert.Equal(first.bytes, again.bytes);
        }
    }
}
