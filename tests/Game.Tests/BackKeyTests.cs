/*
 * Plays a saved game through the player, raising the system dialog and later the settings panel,
 * and checks that each Escape closes only the topmost open panel.
 */
using System;
using Xunit;

namespace Game.Tests
{
    [Collection("save")]
    public class BackKeyTests
    {
        [Fact]
        public void EscapeClosesTheOpenPanelOfHighestPriorityFirst()
        {
            string data = SaveFolder.With(SaveFolder.Me(0, 0, 0, TimeSpan.Zero));

            // The first Escape closes the dialog raised by the level click, the second closes the
            // level list, and the third, after Setting is clicked, closes the settings panel.
            PlayerRun run = PlayerRun.Run(data, "wait 1",
                "click " + ChapterTests.Chapters + "DragCollider", "wait 1",
                "click " + LevelListTests.Book + "SelectLevelList/0/Background", "wait 0.5", "show UI Root/Camera/SystemDialogUIPanel",
                "key Escape", "wait 0.5", "show",
                "key Escape", "wait 1", "show",
                "click UI Root/Camera/CommanUIPanel/AnchorTopRight/Offset/Buttons/Setting", "wait 1",
                "key Escape", "wait 1", "show");
            var shows = run.Each();

            Assert.Contains("SystemDialogUIPanel/AnchorCenter/Offset/TextDialog/DescribeLabel \"体力不足！\"", shows[0]);
            Assert.DoesNotContain(shows[1], l => l.StartsWith("SystemDialogUIPanel"));
            Assert.Contains(shows[1], l => l.StartsWith("SelectLevelUIPanel"));
            Assert.DoesNotContain(shows[2], l => l.StartsWith("SelectLevelUIPanel"));
            Assert.Contains("SelectChapterUIPanel", shows[2]);
            Assert.Contains("CommanUIPanel/AnchorTopRight/Offset/Buttons/FaceBook [FaceBook]", shows[2]);
            Assert.DoesNotContain(shows[3], l => l.StartsWith("SettingUIPanel"));
            Assert.Contains("SelectChapterUIPanel", shows[3]);
            // Output still holds a show after the last Escape, so closing the settings panel does
            // not end the game.
            Assert.Contains("> show", run.Output.Substring(run.Output.LastIndexOf("> key Escape")));
        }
    }
}
