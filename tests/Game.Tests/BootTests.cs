/*
 * Starts the player on an empty data folder and checks the first screen, that a save file is
 * written and that a second start reads it back to an identical screen. It also checks that Escape
 * on the chapter list ends the run.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        private const string Resources = "CommanUIPanel/AnchorTopLeft/Offset/Buttons/";

        [Fact]
        public void TheGameStartsToTheTopBarAndTheChapterListAndASecondStartKeepsTheSaves()
        {
            string data = PlayerRun.NewDataDir();
            PlayerRun first = PlayerRun.Run(data, "wait 1", "show");
            var shown = first.Shown();
            Assert.Contains(Resources + "Diamond/Label \"0\"", shown);
            Assert.Contains(Resources + "Gold/Label \"0\"", shown);
            Assert.Contains(Resources + "Power/Label \"5\"", shown);
            // Exactly two chapter items have a Lock line: item 0's is bare and item 1's carries
            // the [Lock] suffix.
            Assert.Equal(2, shown.Count(l => l.StartsWith("SelectChapterUIPanel/AnchorCenter/Offset/MyDragPanel/SelectChapterList/chapterItemArray") && l.Contains("/Lock")));
            Assert.Contains("SelectChapterUIPanel/AnchorCenter/Offset/MyDragPanel/SelectChapterList/chapterItemArray0/Lock", shown);
            Assert.Contains("SelectChapterUIPanel/AnchorCenter/Offset/MyDragPanel/SelectChapterList/chapterItemArray1/Lock [Lock]", shown);
            // The save file is named by MeData's full type name.
            Assert.True(File.Exists(Path.Combine(data, "Scripts.Com.Game.IO.DataSave.MeData")));

            PlayerRun second = PlayerRun.Run(data, "wait 1", "show");
            Assert.Equal(shown, second.Shown());
            Assert.Contains("Scripts.Com.Game.IO.DataSave.MeData读取成功！", second.Log);
            Assert.DoesNotContain("文件不存在", second.Log);
        }

        [Fact]
        public void EscapeOnTheChapterListReachesTheTopBarWhichLeavesTheGame()
        {
            // The output echoes the Escape key but never the show after it, so the game quits on
            // that key.
            PlayerRun run = PlayerRun.Run(PlayerRun.NewDataDir(), "wait 1", "key Escape", "show");
            Assert.Contains("> key Escape", run.Output);
            Assert.DoesNotContain("> show", run.Output);
        }
    }
}
