using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>In-process tests share one fresh save folder, set before any game type reads it.</summary>
    internal static class TestSetup
    {
        internal static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        [ModuleInitializer]
        internal static void Init()
        {
            Application.persistentDataPath = DataPath;
        }
    }
}
