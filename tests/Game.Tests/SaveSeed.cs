using System;
using System.Linq;
using System.Xml;
using SaveDataTools;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module.HonourUI;
using Scripts.Com.Game.Vo;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// `dotnet Game.Tests.dll DIR name=value ...` leaves in DIR the saves a player would have after some play
    /// (money, gold, power, pieces=id,id, honours=targetId,targetId claimable), written by the game's own save
    /// code in a process of its own, as save folders are tied to their path; a Player run then starts from it.
    /// </summary>
    internal static class SaveSeed
    {
        private static int Main(string[] args)
        {
            Application.persistentDataPath = args[0];
            XmlDocument config = new XmlDocument();
            config.LoadXml(((TextAsset)Resources.Load("Config")).text);
            XmlElement res = (XmlElement)config.SelectSingleNode("config/res");
            GameData.Load(res.GetAttribute("maxVersion"), res.GetAttribute("ReInitializeVersion"), typeof(MeVoDataHandle).Assembly);
            foreach (string arg in args.Skip(1))
            {
                string name = arg.Substring(0, arg.IndexOf('=')), value = arg.Substring(name.Length + 1);
                switch (name)
                {
                    case "money": MeVo.instance.money = int.Parse(value); break;
                    case "gold": MeVo.instance.gold = int.Parse(value); break;
                    case "power": MeVo.instance.power = int.Parse(value); break;
                    case "pieces": GameData.GetDataHandle<EquipDataHandle>().baseMessageData.pieceIdList.AddRange(value.Split(',')); break;
                    case "honours":
                        foreach (HonourData honour in GameData.GetDataHandle<HonourDataHandle>().baseMessageData.honourDataArray.Where(h => value.Split(',').Contains(h.baseAttributeID)))
                        {
                            honour.completeTimes = honour.requireTimes;
                            honour.state = TaskState.PASS;
                        }
                        new HonourDataProxy().SortByProgress();
                        break;
                    default: throw new ArgumentException("unknown save value " + name);
                }
            }
            GameData.Save<MeVoDataHandle>();
            GameData.Save<EquipDataHandle>();
            GameData.Save<HonourDataHandle>();
            return 0;
        }
    }
}
