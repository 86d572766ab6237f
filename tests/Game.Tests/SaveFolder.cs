using System;
using System.IO;
using System.Linq;
using Scripts.Com.Game.Module.HonourUI;
using System.Xml;
using BinarySaveTools;
using SaveDataTools;
using Scripts.Com.Game.IO.DataSave;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// A save folder the Player takes for its own, holding the save messages a test wrote through the game's save
    /// code: the key is made under the name GameData gives it and the key record is copied in beside the files.
    /// Tests using it go in the "save" collection, as the key record and the save code are shared in-process.
    /// </summary>
    internal static class SaveFolder
    {
        private static string KeyName(string dir) { return dir + "//mydata.data"; }

        internal static string With(params BaseMessageData[] messages)
        {
            string dir = PlayerRun.NewDataDir();
            Directory.CreateDirectory(dir);
            Directory.CreateDirectory(TestSetup.DataPath);
            SaveDataControler saves = Saves(dir);
            XmlElement res = (XmlElement)Config().SelectSingleNode("config/res");
            saves.Serialize(new VerSionData { version = res.GetAttribute("maxVersion"), ReInitializeVersion = res.GetAttribute("ReInitializeVersion") }, dir + "//version.data");
            foreach (BaseMessageData message in messages) saves.Serialize(message, dir + "//" + message.modeName, 1);
            foreach (string record in new[] { "record.data", "record.dataaa" })
                File.Copy(Path.Combine(TestSetup.DataPath, record), Path.Combine(dir, record), true);
            return dir;
        }

        /// <summary>A save message as the Player left it in the folder.</summary>
        internal static T Read<T>(string dir) where T : BaseMessageData, new()
        {
            T template = new T();
            return (T)Saves(dir).DeSerialize(template, dir + "//" + template.modeName, 1);
        }

        /// <summary>The chapters as a new game starts them, built by the game's own handle.</summary>
        internal static ChapterMessageData NewChapters()
        {
            ChapterDataHandle handle = new ChapterDataHandle();
            handle.Initialize();
            return handle.baseMessageData;
        }

        internal static HonourDataMessage NewHonours()
        {
            HonourDataHandle handle = new HonourDataHandle();
            handle.Initialize();
            return handle.baseMessageData;
        }

        /// <summary>The honours of a new game with these ones reached and waiting to be claimed, first, as the game sorts them.</summary>
        internal static HonourDataMessage Claimable(params string[] ids)
        {
            HonourDataMessage honours = NewHonours();
            foreach (HonourData honour in honours.honourDataArray.Where(h => ids.Contains(h.baseAttributeID)))
            {
                honour.completeTimes = honour.requireTimes;
                honour.state = TaskState.PASS;
            }
            honours.honourDataArray = honours.honourDataArray.OrderByDescending(h => h.state == TaskState.PASS).ToArray();
            return honours;
        }

        /// <summary>The weapons of a new game with these pieces collected.</summary>
        internal static EquipMessageData Pieces(params string[] pieces)
        {
            EquipDataHandle handle = new EquipDataHandle();
            handle.Initialize();
            handle.baseMessageData.pieceIdList.AddRange(pieces);
            return handle.baseMessageData;
        }

        /// <summary>Passes the first levels of chapter 1 and opens the one after them, as results do.</summary>
        internal static ChapterMessageData Passed(int levels)
        {
            ChapterMessageData chapters = NewChapters();
            var array = chapters.chapterDataArray[0].levelDataArray;
            for (int i = 0; i < levels; i++)
            {
                array[i].isPass = true;
                array[i].isLock = false;
                array[i].star0 = true;
            }
            if (levels < array.Length && array[levels].staticCardVo.type != 1) array[levels].isLock = false;
            return chapters;
        }

        internal static MeData Me(int money, int gold, int power, TimeSpan sinceLastCheck)
        {
            return new MeData { money = money, gold = gold, power = power, lastCheckTime = (DateTime.Now - sinceLastCheck).Ticks };
        }

        private static SaveDataControler Saves(string dir)
        {
            SaveDataControler saves = new SaveDataControler();
            saves.Initialize(KeyName(dir));
            return saves;
        }

        private static XmlDocument Config()
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(((TextAsset)Resources.Load("Config")).text);
            return document;
        }
    }
}
