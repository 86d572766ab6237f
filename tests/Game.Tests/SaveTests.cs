using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BinaryReading;
using BinarySaveTools;
using ObjectSerialization;
using SaveDataTools;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Vo;
using Xunit;

namespace Game.Tests
{
    [Collection("save")]
    public class SaveTests
    {
        private static readonly Assembly game = typeof(SettingDataHandle).Assembly;

        private static SettingDataMessage Setting { get { return GameData.GetDataHandle<SettingDataHandle>().baseMessageData; } }

        [Fact]
        public void SavedValuesComeBackFromDiskAndANewReInitializeVersionStartsFresh()
        {
            GameData.Load("1.0", "save-job", game);
            Assert.True(Setting.music);
            Assert.True(File.Exists(GameData.GetDataHandle<Test>().dataPath));

            Setting.music = false;
            GameData.Save<SettingDataHandle>();
            Setting.sound = false;
            GameData.Load("1.0", "save-job", game);
            Assert.False(Setting.music);
            Assert.True(Setting.sound);

            GameData.Load("1.0", "save-job-2", game);
            Assert.True(Setting.music);
        }

        [Fact]
        public void ACorruptedSaveFallsBackToItsInitialValues()
        {
            GameData.Load("1.0", "corrupt", game);
            Setting.music = false;
            GameData.Save<SettingDataHandle>();
            File.WriteAllBytes(GameData.GetDataHandle<SettingDataHandle>().dataPath, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 });

            GameData.Load("1.0", "corrupt", game);
            Assert.True(Setting.music);
        }

        [Fact]
        public void OnlyAChangedVersionRewritesTheSaves()
        {
            GameData.Load("1.0", "update", game);
            MeVo.instance.money = 88;
            GameData.Save<MeVoDataHandle>();
            string path = GameData.GetDataHandle<SettingDataHandle>().dataPath;
            DateTime old = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            File.SetLastWriteTimeUtc(path, old);

            GameData.Load("1.0", "update", game);
            Assert.Equal(old, File.GetLastWriteTimeUtc(path));

            MeVo.instance.money = 0;
            GameData.Load("1.1", "update", game);
            Assert.NotEqual(old, File.GetLastWriteTimeUtc(path));
            MeVo.instance.money = 0;
            GameData.Load("1.1", "update", game);
            Assert.Equal(88, MeVo.instance.money);
        }

        [Fact]
        public void EncryptedFilesRoundTripAndFailuresHaveTheMessagesDataHandleExpects()
        {
            SaveDataControler.instance.Initialize(Path.Combine(TestSetup.DataPath, "key-test"));
            string path = Path.Combine(TestSetup.DataPath, "big.data");
            MeData1 data = new MeData1 { testData = 7, intList = new List<int>() };
            for (int i = 0; i < 5000; i++) data.intList.Add(i);
            SaveDataControler.instance.Serialize(data, path, 1);

            SaveDataControler.instance.Initialize(Path.Combine(TestSetup.DataPath, "key-test"));
            MeData1 back = (MeData1)SaveDataControler.instance.DeSerialize(new MeData1(), path, 1);
            Assert.Equal(7, back.testData);
            Assert.Equal(data.intList, back.intList);

            Exception missing = Assert.Throws<Exception>(() => SaveDataControler.instance.DeSerialize(new MeData1(), path + ".none", 1));
            Assert.Equal("文件不存在", missing.Message);
            File.WriteAllBytes(path, new byte[] { 9, 9, 9 });
            Exception bad = Assert.Throws<Exception>(() => SaveDataControler.instance.DeSerialize(new MeData1(), path, 1));
            Assert.Equal("反序列化失败", bad.Message);
            File.WriteAllBytes(path, new byte[0]);
            Assert.Equal("反序列化失败", Assert.Throws<Exception>(() => SaveDataControler.instance.DeSerialize(new MeData1(), path)).Message);
        }

        public enum Kind { First, Second, Third }

        public class Inner
        {
            public string label;
            public float ratio;
        }

        public class AllKinds
        {
            public bool flag;
            public int number;
            public long ticks;
            public float ratio;
            public byte small;
            public string text;
            public Kind kind;
            public int[] numbers;
            public string[] texts;
            public Inner[] inners;
            public List<string> list;
            public List<Inner> innerList;
            public Inner nested;
            public Inner missing;
            public int[] noArray;
            public static int ignoredStatic = 5;
            [NonSerialized] public int ignored;
        }

        [Fact]
        public void TheBinaryFormatKeepsEveryFieldKind()
        {
            AllKinds data = new AllKinds
            {
                flag = true, number = -42, ticks = 637000000000000000L, ratio = 0.25f, small = 200, text = "第1关 hidden",
                kind = Kind.Third, numbers = new[] { 3, 1, 2 }, texts = new[] { "甲", "" }, inners = new[] { new Inner { label = "a" }, null },
                list = new List<string> { "x", "宝石" }, innerList = new List<Inner> { new Inner { label = "in", ratio = 1.5f } },
                nested = new Inner { label = "深", ratio = -2f }, ignored = 9
            };
            MemoryStream stream = new MemoryStream();
            new ObjectSerializer(stream).WriteObject(data);
            stream.Position = 0;
            AllKinds back = (AllKinds)new ObjectDeserializer(stream).ReadObject(new AllKinds());

            Assert.True(back.flag);
            Assert.Equal(-42, back.number);
            Assert.Equal(637000000000000000L, back.ticks);
            Assert.Equal(0.25f, back.ratio);
            Assert.Equal(200, back.small);
            Assert.Equal("第1关 hidden", back.text);
            Assert.Equal(Kind.Third, back.kind);
            Assert.Equal(new[] { 3, 1, 2 }, back.numbers);
            Assert.Equal(new[] { "甲", "" }, back.texts);
            Assert.Equal("a", back.inners[0].label);
            Assert.Null(back.inners[1]);
            Assert.Equal(new List<string> { "x", "宝石" }, back.list);
            Assert.Equal(1.5f, back.innerList[0].ratio);
            Assert.Equal("深", back.nested.label);
            Assert.Equal(-2f, back.nested.ratio);
            Assert.Null(back.missing);
            Assert.Null(back.noArray);
            Assert.Equal(0, back.ignored);

            Assert.Null(new ObjectDeserializer(new MemoryStream()).ReadObject(new AllKinds()));
        }
    }
}
