/*
 * Drives the level book that opens when a chapter is tapped, and checks its printed pages, locks,
 * dialogs and the save. Levels turns the printed lines into a map from list item name to level
 * title, so a test can check which items a page holds. The tests seed saves with passed levels,
 * gold and power. They then turn pages with drags and open levels with clicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scripts.Com.Game.IO.DataSave;
using Xunit;

namespace Game.Tests
{
    [Collection("save")]
    public class LevelListTests
    {
        internal const string Book = "UI Root/Camera/SelectLevelUIPanel/AnchorCenter/Offset/MyDragPanel/";
        private const string Shown = "SelectLevelUIPanel/AnchorCenter/Offset/MyDragPanel/";
        private const string Dialogs = "UI Root/Camera/SystemDialogUIPanel/AnchorCenter/Offset/";

        /// <summary>The level names a show printed, by the name of their item.</summary>
        private static Dictionary<string, string> Levels(List<string> shown)
        {
            // Split('/')[5] is the item name: in
            // "SelectLevelUIPanel/AnchorCenter/Offset/MyDragPanel/SelectLevelList/6/LevelName" it
            // is "6". The title is the text between the first pair of quotes. ToDictionary throws
            // if two lines name the same item.
            return shown.Where(l => l.StartsWith(Shown + "SelectLevelList/") && l.Contains("/LevelName \""))
                .ToDictionary(l => l.Split('/')[5], l => l.Split('"')[1]);
        }

        [Fact]
        public void SixLevelsAPageDragTurnsThePagesAndAnOpenLevelClosesTheListsToBeEntered()
        {
            // A new data dir starts with nothing passed, so only item 0 is open.
            PlayerRun run = PlayerRun.Run(PlayerRun.NewDataDir(), "wait 1",
                "click " + ChapterTests.Chapters + "DragCollider", "wait 1", "show",
                "drag " + Book + "Background -100 0", "wait 0.5", "show",
                "drag " + Book + "Background -100 0", "wait 0.5", "show " + Book + "LeftLabel",
                "drag " + Book + "SelectLevelList/6/Background 100 0", "wait 0.5",
                "click " + Book + "SelectLevelList/1/Background", "wait 0.5", "show",
                "click " + Book + "SelectLevelList/0/Background", "wait 1", "show");
            var shows = run.Each();

            Assert.Equal(new[] { "第1关", "第2关", "第3关", "第4关", "第5关", "第6关" }, Levels(shows[0]).Values);
            Assert.Contains(Shown + "SelectLevelList/0/Lock", shows[0]);
            Assert.Contains(Shown + "SelectLevelList/1/Lock [Lock]", shows[0]);
            Assert.Contains(Shown + "SelectLevelList/5/Lock [Lock]", shows[0]);
            Assert.Contains(Shown + "LeftLabel \"1-3\"", shows[0]);
            Assert.Contains(Shown + "RightLabel \"2-3\"", shows[0]);

            // The first drag reaches the last page, which holds item 6 alone and leaves the right
            // label empty.
            Assert.Equal(new Dictionary<string, string> { { "6", "第7关" } }, Levels(shows[1]));
            Assert.Contains(Shown + "LeftLabel \"3-3\"", shows[1]);
            Assert.Contains(Shown + "RightLabel \"\"", shows[1]);
            // Dragging again on the last page leaves it at 3-3.
            Assert.Contains("LeftLabel \"3-3\"", shows[2]);

            // Dragging right on item 6 turns back to the first page with its six items.
            Assert.Equal(6, Levels(shows[3]).Count);
            Assert.Contains(Shown + "LeftLabel \"1-3\"", shows[3]);

            // Item 1 is locked, so tapping it changes nothing. Tapping the open item 0 closes both
            // the level and chapter panels, and the log shows the newbie panel being loaded.
            Assert.DoesNotContain(shows[4], l => l.StartsWith("SelectLevelUIPanel") || l.StartsWith("SelectChapterUIPanel"));
            Assert.Contains("UIPrefabs/NewbieUI/NewbieUIPanel", run.Log);
        }

        [Fact]
        public void AChallengeLevelIsUnlockedWithGoldAndTooLittlePowerIsSaid()
        {
            // Six levels are passed and the gold is 150, so the 100-gold unlock leaves the 50
            // checked in the save. The power of 1 is what the power-short message below responds
            // to.
            string data = SaveFolder.With(SaveFolder.Passed(6), SaveFolder.Me(0, 150, 1, TimeSpan.Zero));

            PlayerRun run = PlayerRun.Run(data, "wait 1",
                "click " + ChapterTests.Chapters + "DragCollider", "wait 1",
                "drag " + Book + "Background -100 0", "wait 0.5",
                "click " + Book + "SelectLevelList/6/Background", "wait 0.5", "show UI Root/Camera/SystemDialogUIPanel",
                "click " + Dialogs + "UnLockChapter/DiamondOpen", "wait 0.5", "show",
                "click " + Book + "SelectLevelList/6/Background", "wait 0.5", "show UI Root/Camera/SystemDialogUIPanel",
                "click " + Dialogs + "TextDialog/ConfirmButton", "wait 0.5", "show");
            var shows = run.Each();

            string unlock = "SystemDialogUIPanel/AnchorCenter/Offset/UnLockChapter/";
            Assert.Contains(unlock + "DiamondCost/Background [ResultSmallGold]", shows[0]);
            Assert.Contains(unlock + "DiamondCost/Label \"100\"", shows[0]);
            // The chapter unlock dialog is reused here and prices the challenge level in gold.
            Assert.Contains(unlock + "InviteLabel \"[0e9a9f]2 [524110]位好友解锁关卡\"", shows[0]);

            Assert.Contains("CommanUIPanel/AnchorTopLeft/Offset/Buttons/Gold/Label \"50\"", shows[1]);
            Assert.Contains(Shown + "SelectLevelList/6/Lock", shows[1]);
            Assert.DoesNotContain(shows[1], l => l.StartsWith("SystemDialogUIPanel"));

            // Tapping the newly opened level 7 with power 1 brings up the power-short text dialog.
            Assert.Contains("SystemDialogUIPanel/AnchorCenter/Offset/TextDialog/DescribeLabel \"体力不足！\"", shows[2]);
            Assert.DoesNotContain(shows[3], l => l.StartsWith("SystemDialogUIPanel"));
            Assert.Contains(Shown + "SelectLevelList/6/LevelName \"第7关\"", shows[3]);
            Assert.Contains("CommanUIPanel/AnchorTopLeft/Offset/Buttons/Power/Label \"1\"", shows[3]);

            Assert.False(SaveFolder.Read<ChapterMessageData>(data).chapterDataArray[0].levelDataArray[6].isLock);
            Assert.Equal(50, SaveFolder.Read<MeData>(data).gold);
        }

        [Fact]
        public void TheFightLevelTipsShowOnceAndAHiddenLevelShowsOnceItsLevelsArePassed()
        {
            ChapterMessageData chapters = SaveFolder.Passed(7);
            // Both first-pass flags are set. The book opens with the help tip below, and the last
            // assertion checks that the save ends with every flag cleared.
            chapters.chapterDataArray[0].levelDataArray[0].firstPassAnimation = true;
            chapters.chapterDataArray[0].levelDataArray[6].firstPassAnimation = true;
            string data = SaveFolder.With(chapters);

            PlayerRun run = PlayerRun.Run(data, "wait 1",
                "click " + ChapterTests.Chapters + "DragCollider", "wait 1", "show UI Root/Camera/SystemDialogUIPanel",
                "click " + Dialogs + "HelpDialog/ConfirmButton", "wait 0.5",
                "drag " + Book + "Background -100 0", "wait 0.5", "show",
                "click UI Root/Camera/CommanUIPanel/AnchorTopRight/Offset/Buttons/ReturnButton", "wait 1",
                "click " + ChapterTests.Chapters + "DragCollider", "wait 1", "show");
            var shows = run.Each();

            string help = "SystemDialogUIPanel/AnchorCenter/Offset/HelpDialog/";
            Assert.Contains(help + "Label \"提   示\"", shows[0]);
            Assert.Contains(help + "DescribeLabel \"战斗关卡开启！\"", shows[0]);

            Assert.DoesNotContain(shows[1], l => l.StartsWith("SystemDialogUIPanel"));
            // With seven levels passed, the last page also shows the hidden level as item 7,
            // unlocked.
            Assert.Equal(new Dictionary<string, string> { { "6", "第7关" }, { "7", "隐藏关卡" } }, Levels(shows[1]));
            Assert.Contains(Shown + "SelectLevelList/7/Lock", shows[1]);

            // Reopening the book after ReturnButton shows the list without the tip.
            Assert.Contains(shows[2], l => l.StartsWith("SelectLevelUIPanel"));
            Assert.DoesNotContain(shows[2], l => l.StartsWith("SystemDialogUIPanel"));
            Assert.All(SaveFolder.Read<ChapterMessageData>(data).chapterDataArray[0].levelDataArray, l => Assert.False(l.firstPassAnimation));
        }
    }
}
