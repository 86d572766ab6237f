using System;
using System.IO;
using System.Runtime.CompilerServices;
using Com.Game.StaticVo.Manager;
using Scripts.Com.Game.Utils;
using UnityEngine;
using UnityLoader.Com.Loader;

namespace Game.Tests
{
    /// <summary>
    /// In-process tests share one fresh save folder, set before any game type reads it, and the game's static
    /// data, loaded as Main.Start loads it.
    /// </summary>
    internal static class TestSetup
    {
        internal static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        [ModuleInitializer]
        internal static void Init()
        {
            Application.persistentDataPath = DataPath;
            ResMgr.instance.InitVer("file://./Bundles", "zh_CN");
            TextAsset data = (TextAsset)ResMgr.instance.LocalLoad("Datas/BinaryData");
            BaseDataMgr.instance.init(SerializerUtils.binaryDerialize(data.bytes));
        }
    }
}
