/*
 * Tests, run in the game's own process, of how GameData loads and saves. Values saved to disk come
 * back on reload, while unsaved changes do not. A different second Load argument starts from
 * initial values, and so do a corrupted file and a damaged key record. Only a changed version
 * rewrites the files, and the values carry over when it does. The tests share the "save"
 * collection because GameData, MeVo and the key record in TestSetup.DataPath belong to the whole
 * process.
 */
using System;
using System.IO;
using System.Reflection;
using SaveDataTools;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Vo;
using Xunit;

namespace Game.Tests
{
    [Collection("save")]
    public class SaveTests
    {
        /// <summary>
        /// The game assembly, found through a handle type it holds, is passed to every Load call
        /// here.
        /// </summary>
        private static readonly Assembly game = typeof(SettingDataHandle).Assembly;

        private static SettingDataMessage Setting { get { return GameData.GetDataHandle<SettingDataHandle>().baseMessageData; } }

        [Fact]
        public void SavedValuesComeBackFromDiskAndANewReInitializeVersionStartsFresh()
        {
            GameData.Load("1.0", "save-job", game);
            Assert.True(Setting.music);
            // After Load, the file of the Test handle already exists on disk.
            Assert.True(File.Exists(GameData.GetDataHandle<Test>().dataPath));

            Setting.music = false;
            GameData.Save<SettingDataHandle>();
            // Sound is changed after the save, so the reload below restores it to true while music
            // stays false.
            Setting.sound = false;
            GameData.Load("1.0", "save-job", game);
            Assert.False(Setting.music);
            Assert.True(Setting.sound);

            // Changing only the second argument gives initial values again: music is true.
            GameData.Load("1.0", "save-job-2", game);
            Assert.True(Setting.music);
        }

        [Fact]
        public void ACorruptedSaveFallsBackToItsInitialValues()
        {
            GameData.Load("1.0", "corrupt", game);
            Setting.music = false;
            GameData.Save<SettingDataHandle>();
            // Nine bytes that are not a serialized message; the reload must give initial values
            // rather than fail.
            File.WriteAllBytes(GameData.GetDataHandle<SettingDataHandle>().dataPath, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 });

            GameData.Load("1.0", "corrupt", game);
            Assert.True(Setting.music);
        }

        [Fact]
        public void ALostSaveKeyStartsFreshSavesThatLoadAgain()
        {
            GameData.Load("1.0", "lost-key", game);
            Setting.music = false;
            GameData.Save<SettingDataHandle>();
            // Overwrites the key record in the shared data path, so the earlier save can no longer
            // be read back.
            File.WriteAllBytes(Path.Combine(TestSetup.DataPath, "record.dataaa"), new byte[20]);

            GameData.Load("1.0", "lost-key", game);
            Assert.True(Setting.music);
            // Shows that saves written after the key was lost still load.
            Setting.music = false;
            GameData.Save<SettingDataHandle>();
            GameData.Load("1.0", "lost-key", game);
            Assert.False(Setting.music);
        }

        [Fact]
        public void OnlyAChangedVersionRewritesTheSaves()
        {
            GameData.Load("1.0", "update", game);
            MeVo.instance.money = 88;
            GameData.Save<MeVoDataHandle>();
            string path = GameData.GetDataHandle<SettingDataHandle>().dataPath;
            DateTime old = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Back-dates the settings file to a fixed time, so any rewrite shows up as a changed
            // write time.
            File.SetLastWriteTimeUtc(path, old);

            GameData.Load("1.0", "update", game);
            // Loading with the same version leaves the file untouched.
            Assert.Equal(old, File.GetLastWriteTimeUtc(path));

            // Zeroing in memory first proves that the 88 found later came from disk, not from
            // memory.
            MeVo.instance.money = 0;
            GameData.Load("1.1", "update", game);
            Assert.NotEqual(old, File.GetLastWriteTimeUtc(path));
            MeVo.instance.money = 0;
            GameData.Load("1.1", "update", game);
            Assert.Equal(88, MeVo.instance.money);
        }
    }
}
