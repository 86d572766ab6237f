using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests that drive the game booted in this process: they run alone, after every other test, as they share
    /// the engine, the saves and the game's singletons.
    /// </summary>
    [CollectionDefinition("game", DisableParallelization = true)]
    public class GameCollection
    {
    }

    /// <summary>The game booted once in this process on the Player's scene, with clicks and frames as the Player plays them.</summary>
    internal static class InProcessGame
    {
        private static bool booted;

        internal static void Boot()
        {
            if (booted) return;
            booted = true;
            Program.BuildScene();
            new GameObject("Main").AddComponent<Main>();
            PlayerLoop.RunFrame();
            Program.AddSceneComponents();
            Frames(30);
        }

        internal static void Frames(int count)
        {
            for (int i = 0; i < count; i++) PlayerLoop.RunFrame();
        }

        internal static GameObject Find(string path)
        {
            GameObject go = GameObject.Find("UI Root/Camera/" + path);
            Assert.True(go != null, "no active object at " + path);
            return go;
        }

        /// <summary>Taps the object at the path under the UI camera, then lets a second pass (animations) run.</summary>
        internal static void Click(string path)
        {
            GameObject go = Find(path);
            UICamera.Press(go);
            PlayerLoop.RunFrame();
            UICamera.Release(go, false);
            Frames(30);
        }

        internal static string Text(string path)
        {
            return Find(path).GetComponent<UILabel>().text;
        }
    }
}
