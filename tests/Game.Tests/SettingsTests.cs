/*
 * Tests of the settings panel. The first test runs the Player twice on one save folder. Its first
 * run turns help pages by drag and by page points, switches to the credits tab and back, and
 * switches music and sound off. Its second run finds sound still off, switches music on, and the
 * saved settings are then read back. MusicSwitchTests clicks the same music switch in the game
 * booted in this process and watches the looping audio source stop and start.
 */
using System.Linq;
using Scripts.Com.Game;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module.SettingUI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("save")]
    public class SettingsTests
    {
        /// <summary>
        /// Full path used by click, drag and show commands; Shown is the same node as it appears in
        /// the tree printed by a plain `show`.
        /// </summary>
        private const string Page = "UI Root/Camera/SettingUIPanel/AnchorCenter/Offset/";
        private const string Shown = "SettingUIPanel/AnchorCenter/Offset/";
        private const string Open = "click UI Root/Camera/CommanUIPanel/AnchorTopRight/Offset/Buttons/Setting";
        private const string ClickSound = "Sounds/Effect/Click";

        [Fact]
        public void HelpPagesTurnByDragAndPointsTheCreditsPageShowsAndTheSwitchesAreSavedAndApplied()
        {
            string data = SaveFolder.With();

            // Each drag of -100 0 turns one page forward. After three drags and a click on point
            // 0, the help is back at page 0.
            PlayerRun run = PlayerRun.Run(data, "wait 1", Open, "wait 1", "show",
                "drag " + Page + "PlayerHelp/DragCollider -100 0", "show " + Page + "PlayerHelp",
                "drag " + Page + "PlayerHelp/DragCollider -100 0", "drag " + Page + "PlayerHelp/DragCollider -100 0", "show " + Page + "PlayerHelp",
                "click " + Page + "PlayerHelp/PointList/0", "show " + Page + "PlayerHelp",
                "click " + Page + "Tabs/Publisher", "show " + Page,
                "click " + Page + "Tabs/Help", "click " + Page + "Music", "click " + Page + "Sound", "show " + Page);
            // Six show commands give six lists: the whole tree, three help views, the credits page
            // and the final page.
            var shows = run.Each();

            Assert.Contains(Shown + "Label \"设 置\"", shows[0]);
            Assert.Contains(Shown + "Tabs/Help/Label \"玩家指引\"", shows[0]);
            Assert.Contains(Shown + "Tabs/Publisher/Label \"制作人员\"", shows[0]);
            Assert.Contains(Shown + "PlayerHelp/HelpSprite [0]", shows[0]);
            Assert.Contains(Shown + "PlayerHelp/PointList/0/PointSelect [PointSelect]", shows[0]);
            // The credits page is hidden while the help tab is open.
            Assert.DoesNotContain(shows[0], l => l.StartsWith(Shown + "Publisher"));
            Assert.Contains(Shown + "Music [SwitchOn]", shows[0]);
            Assert.Contains(Shown + "Sound [SwitchOn]", shows[0]);

            Assert.Contains("PlayerHelp/HelpSprite [1]", shows[1]);
            Assert.Contains("PlayerHelp/PointList/1/PointSelect [PointSelect]", shows[1]);
            // An exact match with no annotation: point 0 is still in the tree but no longer
            // carries [PointSelect].
            Assert.Contains("PlayerHelp/PointList/0/PointSelect", shows[1]);
            Assert.Contains("PlayerHelp/HelpSprite [2]", shows[2]);
            Assert.Contains("PlayerHelp/PointList/2/PointSelect [PointSelect]", shows[2]);
            Assert.Contains("PlayerHelp/HelpSprite [0]", shows[3]);
            Assert.Contains("PlayerHelp/PointList/0/PointSelect [PointSelect]", shows[3]);

            // A show path ending in "/" prints from Offset, so these paths begin there.
            Assert.Contains("Offset/Publisher/Credits [Credits]", shows[4]);
            Assert.DoesNotContain(shows[4], l => l.StartsWith("Offset/PlayerHelp"));
            Assert.Contains(shows[5], l => l.StartsWith("Offset/PlayerHelp"));
            Assert.Contains("Offset/Music [SwitchOff]", shows[5]);
            Assert.Contains("Offset/Sound [SwitchOff]", shows[5]);
            // With sound on, the first run's clicks log the click sound.
            Assert.Contains(ClickSound, run.Log);

            // The second run uses the same folder, so it starts from the settings the first run
            // saved.
            PlayerRun again = PlayerRun.Run(data, "wait 1", Open, "wait 1", "show " + Page + "Sound",
                "click " + Page + "Music", "show " + Page + "Music");
            var shown = again.Each();
            Assert.Contains("Sound [SwitchOff]", shown[0]);
            Assert.Contains("Music [SwitchOn]", shown[1]);
            // Sound was loaded as off, so none of this run's clicks log the click sound.
            Assert.DoesNotContain(ClickSound, again.Log);
            // Read after the Player has exited, from the files it left in the folder.
            SettingDataMessage saved = SaveFolder.Read<SettingDataMessage>(data);
            Assert.True(saved.music);
            Assert.False(saved.sound);
        }
    }

    /// <summary>The music switch acts on the music source that a level's music plays on, in the game booted in this process.</summary>
    [Collection("game")]
    public class MusicSwitchTests
    {
        [Fact]
        public void TheMusicSwitchStopsAndStartsTheLevelMusic()
        {
            InProcessGame.Boot();
            SoundsMgr.instance.MusicPlay("Level");
            // The music is found as the looping AudioSource on the SoundsMgr object.
            AudioSource music = SoundsMgr.instance.GetComponents<AudioSource>().First(source => source.loop);
            Assert.True(music.isPlaying);

            InProcessGame.Click("CommanUIPanel/AnchorTopRight/Offset/Buttons/Setting");
            InProcessGame.Click("SettingUIPanel/AnchorCenter/Offset/Music");
            Assert.False(music.isPlaying);
            InProcessGame.Click("SettingUIPanel/AnchorCenter/Offset/Music");
            Assert.True(music.isPlaying);

            // Closes the panel, stops the music and runs 30 frames, so the game booted for the
            // "game" collection is not left with the panel open or music playing.
            AppFacde.instance.GetControler<SettingUIControler>().CloseView();
            SoundsMgr.instance.MusicPlay(null);
            InProcessGame.Frames(30);
        }
    }
}
