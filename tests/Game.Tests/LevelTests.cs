/*
 * Plays whole levels of chapters 1 and 2 through the Player. Each test seeds a save folder, runs a
 * script of wait, click, tap, drag, key and show commands, then checks the shown UI lines, the log
 * and the saves read back from the same folder. Enter builds the shared prefix that opens chapter
 * 1 and picks a level from its list. The path constants name the prop bar, the prop popup and the
 * results panel that the scripts touch. The tests read shows[i] as the output of the i-th show
 * command in script order.
 */
using System;
using System.Linq;
using Scripts.Com.Game.IO.DataSave;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Shares the save collection with the mini-game tests, so xUnit runs the two classes one after
    /// the other rather than side by side.
    /// </summary>
    [Collection("save")]
    public class LevelTests
    {
        /// <summary>
        /// Root of every path the scripts click or show; the shown lines the assertions match start
        /// below it, at the panel's name.
        /// </summary>
        internal const string UI = "UI Root/Camera/";
        /// <summary>
        /// Slots of the prop bar, by index: after the first pick-up, the key lands in slot 0.
        /// </summary>
        internal const string Bar = UI + "MainUIPanel/AnchorBottomLeft/Offset/PropList/";
        /// <summary>
        /// A complete command, not a path: it closes the popup that a picked-up or opened prop
        /// brings up. ColseButton is spelled as the object is named.
        /// </summary>
        internal const string ClosePopup = "click " + UI + "PropUIPanel/AnchorCenter/Offset/ColseButton";
        /// <summary>
        /// Stars and buttons of the panel shown when a level ends; an earned star shows the sprite
        /// [Star] and an unearned one shows [Star1].
        /// </summary>
        internal const string Results = UI + "ResultUIPanel/AnchorCenter/Offset/";

        /// <summary>Commands that open chapter 1 and enter its level at the given place of the list.</summary>
        internal static string[] Enter(int level)
        {
            // The level is the index in chapter 1's list, so Enter(0) is the tutorial and Enter(2)
            // the study. The waits let the chapter list and then the level book finish opening
            // before the next click lands.
            return new[] { "wait 1", "click " + ChapterTests.Chapters + "DragCollider", "wait 1",
                "click " + LevelListTests.Book + "SelectLevelList/" + level + "/Background", "wait 2" };
        }

        /// <summary>
        /// Five shows, in order: the entry, after the key's pick-up, the newbie panel after the bar
        /// click, the results stars, and the next level's NPC.
        /// </summary>
        [Fact]
        public void TheTutorialIsGuidedFromEntryToItsResultsAndTheNextLevel()
        {
            // NewChapters gives untouched chapter progress. With writes it, together with the Me
            // record, into the folder the run plays from and the Read calls below read.
            string data = SaveFolder.With(SaveFolder.NewChapters(), SaveFolder.Me(0, 0, 5, TimeSpan.Zero));
            PlayerRun run = PlayerRun.Run(data, Enter(0).Concat(new[] {
                "show",
                "click " + UI + "NewbieUIPanel/AnchorCenter/Offset/TipsItem/ConfirmButton", "wait 0.5",
                "tap Prop_L102", "wait 4", "show",
                ClosePopup, "wait 0.5", "click " + Bar + "0", "wait 0.5", "show " + UI + "NewbieUIPanel",
                "tap Prop_L104", "wait 7", "show " + Results + "Stars",
                "click " + Results + "NextLevelButton", "wait 3", "show Npc_L201" }).ToArray());
            var shows = run.Each();

            // On entry, the chapter and level-list panels are gone and only the tutorial's tip is
            // up.
            Assert.DoesNotContain(shows[0], l => l.StartsWith("CommanUIPanel") || l.StartsWith("SelectLevelUIPanel"));
            Assert.Contains("NewbieUIPanel/AnchorCenter/Offset/TipsItem/DescribeLabel \"点击花盆，看看里面有什么。\"", shows[0]);
            // Star0 reads [Star1], the unearned sprite, so the level starts with no star won.
            Assert.Contains("MainUIPanel/AnchorTopLeft/Offset/Stars/Star0 [Star1]", shows[0]);

            // Tapping Prop_L102 puts the key in slot 0 and opens its popup with the description.
            Assert.Contains("MainUIPanel/AnchorBottomLeft/Offset/PropList/0/Background {Key}", shows[1]);
            Assert.Contains("PropUIPanel/AnchorCenter/Offset/DescribeLabel \"一把生锈的钥匙。\"", shows[1]);
            // The hint to tap the new slot is up while the popup is open; shows[2], taken after
            // the slot is clicked, must have no hint left.
            Assert.Contains("NewbieUIPanel/Anchor/Hint/Label \"单击\"", shows[1]);
            Assert.DoesNotContain(shows[2], l => l.StartsWith("NewbieUIPanel/Anchor/Hint"));

            // Using the key on Prop_L104 ends the level with the first star earned and the second
            // not.
            Assert.Contains("Stars/StarItem0/Star [Star]", shows[3]);
            Assert.Contains("Stars/StarItem1/Star [Star1]", shows[3]);
            Assert.Contains("Umeng FinishLevel(level id= 10001 isNight= False)", run.Log);
            Assert.Contains("Npc_L201", shows[4]);

            // The results are written to the save: the gold, the level passed with star0 and
            // without star2, and the next level unlocked.
            Assert.Equal(10, SaveFolder.Read<MeData>(data).gold);
            var levels = SaveFolder.Read<ChapterMessageData>(data).chapterDataArray[0].levelDataArray;
            Assert.True(levels[0].isPass && levels[0].star0 && !levels[0].star2);
            Assert.False(levels[1].isLock);
        }

        /// <summary>
        /// The hall is played twice, once through and once again after a restart. Comparing the two
        /// results shows which stars are awarded again.
        /// </summary>
        [Fact]
        public void InTheHallPropsArePickedOpenedCombinedAndUsedAndEachStarPaysOnce()
        {
            // Passed(1) marks the tutorial done, so the hall, the second level, can be entered.
            string data = SaveFolder.With(SaveFolder.Passed(1), SaveFolder.Me(0, 0, 5, TimeSpan.Zero));
            // Slot 2 is clicked and slot 0 dragged onto it to combine them. The first bar show
            // follows, then the hidden star's props L203 and L204, then the win on L207. The
            // replay skips L203 and L204.
            PlayerRun run = PlayerRun.Run(data, Enter(1).Concat(new[] {
                "show HUD", "wait 1.5",
                "tap Prop_L202", "wait 4", ClosePopup, "wait 0.5",
                "click " + Bar + "0", "click " + Bar + "0", "wait 1", ClosePopup, "wait 0.5", ClosePopup, "wait 0.5",
                "tap Npc_L201", "wait 4", ClosePopup, "wait 0.5",
                "click " + Bar + "2", "wait 0.5", "drag " + Bar + "0 100 0", "wait 1", ClosePopup, "wait 0.5",
                "show " + UI + "MainUIPanel/AnchorBottomLeft",
                "click " + Bar + "1", "wait 0.5", "tap Prop_L203", "wait 4", "tap Prop_L204", "wait 4",
                "show " + UI + "MainUIPanel/AnchorTopLeft",
                "click " + Bar + "0", "wait 0.5", "tap Prop_L207", "wait 7", "show " + Results + "Stars",
                "click " + Results + "RestartButton", "wait 3",
                "tap Npc_L201", "wait 4", ClosePopup, "wait 0.5", "click " + Bar + "0", "wait 0.5", "tap Prop_L207", "wait 7",
                "show " + Results + "Stars" }).ToArray());
            var shows = run.Each();

            // shows[0] is the entry, with the hall's plot dialog open in the HUD.
            Assert.Contains("HUD/PlotDialog(Clone)/Label \"欢迎来到门厅，找找有用的东西吧。\"", shows[0]);
            // After the combine, the key is selected in slot 0, the hook rod sits in slot 1, and
            // slot 2, clicked just before, no longer exists.
            Assert.Contains("AnchorBottomLeft/Offset/PropList/0/Background {Key}", shows[1]);
            Assert.Contains("AnchorBottomLeft/Offset/PropList/0/SelectSprite [Select]", shows[1]);
            Assert.Contains("AnchorBottomLeft/Offset/PropList/1/Background {HookRod}", shows[1]);
            Assert.DoesNotContain("AnchorBottomLeft/Offset/PropList/2", string.Join("\n", shows[1]));
            // Tapping Prop_L203 and then Prop_L204 earns star 2 in the HUD before the level ends.
            Assert.Contains("AnchorTopLeft/Offset/Stars/Star2 [Star]", shows[2]);
            // First results: stars 0 and 2 earned. Second results: star 0 again, but star 2
            // unearned, because the replay never tapped its props.
            Assert.Contains("Stars/StarItem0/Star [Star]", shows[3]);
            Assert.Contains("Stars/StarItem2/Star [Star]", shows[3]);
            Assert.Contains("Stars/StarItem0/Star [Star]", shows[4]);
            Assert.Contains("Stars/StarItem2/Star [Star1]", shows[4]);

            // The totals must match one payout of each star, even though star 0 was earned on both
            // plays.
            MeData me = SaveFolder.Read<MeData>(data);
            Assert.Equal(10, me.gold);
            Assert.Equal(2, me.money);
            Assert.Equal(3, me.power);
        }

        /// <summary>Chapter 1 cut to the tutorial and chapter 2 shut: the next-level button leaves the level (ResultUIView.ExitGame).</summary>
        [Fact]
        public void EachLevelAfterTheStudyIsFinishedAndTheResultsLeadToTheNext()
        {
            // Passed(3) opens the fourth level; the script wins levels 4, 5 and 6 with one tap
            // each.
            string data = SaveFolder.With(SaveFolder.Passed(3), SaveFolder.Me(0, 0, 5, TimeSpan.Zero));
            // Sent after each win to go on from the results.
            string next = "click " + Results + "NextLevelButton";
            PlayerRun run = PlayerRun.Run(data, Enter(3).Concat(new[] {
                "tap Prop_L401", "wait 7", "show " + Results + "Stars", next, "wait 3",
                "tap Prop_L501", "wait 7", next, "wait 3",
                "tap Prop_L601", "wait 7", "show " + Results + "Stars" }).ToArray());
            // Only the first results are shown for each of levels 4 and 5; the last level's
            // results are shown but not checked.
            var shows = run.Each();

            Assert.Contains("Stars/StarItem0/Star [Star]", shows[0]);
            Assert.Contains("Stars/StarItem0/Star [Star]", shows[1]);
            // The run must add levels 4 to 6 to the three that Passed(3) marked, leaving the first
            // six passed.
            Assert.All(SaveFolder.Read<ChapterMessageData>(data).chapterDataArray[0].levelDataArray.Take(6), l => Assert.True(l.isPass));
            // The shown lines alone would not reveal an exception thrown during the level changes,
            // so the log is searched too.
            Assert.DoesNotContain("Exception", run.Log);
        }

        [Fact]
        public void TheHiddenLevelAndChapterTwosLevelsAreFinishedOneAfterTheOtherAndTheLastLeavesForTheChapterList()
        {
            // Passed(7) leaves the hidden eighth level open, and chapter 2 is opened by hand so
            // the next-level button can carry on into it.
            ChapterMessageData chapters = SaveFolder.Passed(7);
            chapters.chapterDataArray[1].isOpen = true;
            string data = SaveFolder.With(chapters, SaveFolder.Me(0, 0, 5, TimeSpan.Zero));
            string next = "click " + Results + "NextLevelButton";
            // The drag turns the level book's page so that slot 7 can be clicked. L801 wins the
            // hidden level, and L211, L221 and L231 win chapter 2's three levels.
            PlayerRun run = PlayerRun.Run(data, "wait 1", "click " + ChapterTests.Chapters + "DragCollider", "wait 1",
                "drag " + LevelListTests.Book + "Background -100 0", "wait 0.5",
                "click " + LevelListTests.Book + "SelectLevelList/7/Background", "wait 2",
                "tap Prop_L801", "wait 7", next, "wait 3",
                "tap Prop_L211", "wait 7", next, "wait 3",
                "tap Prop_L221", "wait 7", next, "wait 3",
                "tap Prop_L231", "wait 7", "show " + Results + "Stars", next, "wait 3", "show");
            var shows = run.Each();

            // shows[0] is the results of chapter 2's last level, with its first star earned.
            Assert.Contains(shows[0], l => l.EndsWith("Stars/StarItem0/Star [Star]"));
            // no level left: the results leave for the chapter list, and the top bar shows Facebook rather than Return
            Assert.Contains(shows[1], l => l.StartsWith("SelectChapterUIPanel"));
            // shows[1] is the full screen after the last next-level click: no level or results
            // panel is left.
            Assert.DoesNotContain(shows[1], l => l.StartsWith("MainUIPanel") || l.StartsWith("ResultUIPanel"));
            Assert.Contains("CommanUIPanel/AnchorTopRight/Offset/Buttons/FaceBook [FaceBook]", shows[1]);
            Assert.DoesNotContain(shows[1], l => l.StartsWith("CommanUIPanel/AnchorTopRight/Offset/Buttons/ReturnButton"));
            // Both the hidden level and every level of chapter 2 must be saved as passed.
            var saved = SaveFolder.Read<ChapterMessageData>(data).chapterDataArray;
            Assert.True(saved[0].levelDataArray[7].isPass);
            Assert.All(saved[1].levelDataArray, l => Assert.True(l.isPass));
            Assert.DoesNotContain("Exception", run.Log);
        }

        /// <summary>
        /// The study is won twice, once through and once after a restart. The piece it pays must be
        /// saved only once, and the pack must show it once.
        /// </summary>
        [Fact]
        public void TheStudyIsWonWithThreeStarsAndPaysItsPieceOnce()
        {
            string data = SaveFolder.With(SaveFolder.Passed(2), SaveFolder.Me(0, 0, 5, TimeSpan.Zero));
            // The code-wheel buttons; clicking wheel w once moves it one step.
            string wheels = UI + "InputPWUIPanel/AnchorCenter/Offset/ClickPassWordList/";
            // Tapping L307 opens the wheels. Three clicks on wheel 0, seven on wheel 1 and two on
            // wheel 2 set it to the code the mini-game tests read back as 3, 7, 2. L311 and L310
            // then finish the level.
            string[] play = new[] { "tap Prop_L307", "wait 4" }
                .Concat(new[] { 0, 0, 0, 1, 1, 1, 1, 1, 1, 1, 2, 2 }.Select(w => "click " + wheels + w))
                .Concat(new[] { "wait 3", "tap Prop_L311", "wait 4", "tap Prop_L310", "wait 7", "show " + Results + "Stars" }).ToArray();
            // The play is sent twice with a restart between, so shows holds one results list per
            // play.
            PlayerRun run = PlayerRun.Run(data, Enter(2).Concat(play).Concat(new[] { "click " + Results + "RestartButton", "wait 3" }).Concat(play).ToArray());
            var shows = run.Each();

            // Both results must have all three stars earned.
            foreach (var shown in shows) Assert.Equal(3, shown.Count(l => l.EndsWith("/Star [Star]")));
            // The equipment save holds the piece once, after two wins.
            Assert.Equal(new[] { "p3" }, SaveFolder.Read<EquipMessageData>(data).pieceIdList);
            // A second run on the same folder opens the pack from the top bar and shows equipment
            // slot 3's piece collection.
            PlayerRun pack = PlayerRun.Run(data, "wait 1", "click " + UI + "CommanUIPanel/AnchorTopRight/Offset/Buttons/Equip", "wait 1",
                "show " + UI + "PackUIPanel/AnchorCenter/Offset/MyDragPanel/EquipList/3/PieceCollect");
            // Exactly one collected-piece sprite, so the second win added no copy.
            Assert.Single(pack.Shown(), l => l.EndsWith(" [Piece]"));
        }

        [Fact]
        public void LeavingALevelGoesBackToTheLevelListAndTheLevelCanBeEnteredAgain()
        {
            // NewDataDir gives a folder with no seeded save. The return button asks first, and its
            // exit dialog's confirm leaves the level.
            PlayerRun run = PlayerRun.Run(PlayerRun.NewDataDir(), Enter(0).Concat(new[] {
                "click " + UI + "MainUIPanel/AnchorBottomRight/Offset/ReturnButton", "wait 1",
                "click " + UI + "SystemDialogUIPanel/AnchorCenter/Offset/ExitDialog/ConfirmButton", "wait 2", "show",
                "click " + LevelListTests.Book + "SelectLevelList/0/Background", "wait 2", "show HUD" }).ToArray());
            var shows = run.Each();

            // After leaving, the level list is back and the level's main panel is gone.
            Assert.Contains(shows[0], l => l.StartsWith("SelectLevelUIPanel"));
            Assert.DoesNotContain(shows[0], l => l.StartsWith("MainUIPanel"));
            // Leaving mid-level is reported to analytics as a failed level.
            Assert.Contains("Umeng FailLevel(退出关卡 10001 isNight=False)", run.Log);
            // Re-entering shows exactly one CurHp line, reading 100/100.
            Assert.Single(shows[1], l => l.EndsWith("CurHp \"100/100\""));
            Assert.DoesNotContain("Exception", run.Log);
        }
    
        /// <summary>
        /// Gold is seeded, the unlock dialog's price is checked, and after paying, both the tips'
        /// text and the saved gold and tips flag are checked.
        /// </summary>
        [Fact]
        public void TheHelpButtonBuysTheLevelsTipsWithGoldAndShowsThem()
        {
            string dialogs = UI + "SystemDialogUIPanel/AnchorCenter/Offset/";
            // Me is seeded with 30, which the price of 20 brings down to the 10 asserted below.
            string data = SaveFolder.With(SaveFolder.Passed(1), SaveFolder.Me(0, 30, 5, TimeSpan.Zero));
            PlayerRun run = PlayerRun.Run(data, Enter(1).Concat(new[] { "wait 1.5",
                "click " + UI + "MainUIPanel/AnchorBottomRight/Offset/HelpButton", "wait 1", "show " + dialogs + "UnLockDialog",
                "click " + dialogs + "UnLockDialog/ConfirmButton", "wait 1", "show " + dialogs + "HelpDialog" }).ToArray());
            var shows = run.Each();

            // The unlock dialog asks 20, shown with the gold icon.
            Assert.Contains("UnLockDialog/DiamondLabel \"20\"", shows[0]);
            Assert.Contains("UnLockDialog/DiamondSprite [ResultSmallGold]", shows[0]);
            Assert.Contains("HelpDialog/DescribeLabel \"书架上的书按颜色排列，密码藏在其中。\"", shows[1]);
            Assert.Equal(10, SaveFolder.Read<MeData>(data).gold);
            // The level's hasGetTips flag is saved, so the tips count as bought for that level.
            Assert.True(SaveFolder.Read<ChapterMessageData>(data).chapterDataArray[0].levelDataArray[1].hasGetTips);
        }
    
        /// <summary>
        /// With too little gold, confirming the unlock brings up an error dialog whose confirm
        /// opens the gold shop. Buying the shop's second item goes straight back to the unlock
        /// dialog, and this time the price can be paid.
        /// </summary>
        [Fact]
        public void WithTooLittleGoldForTheTipsTheGoldShopOpensInTheLevelAndBuyingReturnsToTheTips()
        {
            string dialogs = UI + "SystemDialogUIPanel/AnchorCenter/Offset/";
            // Me is seeded with no gold, less than the 20 the tips cost.
            string data = SaveFolder.With(SaveFolder.Passed(1), SaveFolder.Me(5, 0, 5, TimeSpan.Zero));
            PlayerRun run = PlayerRun.Run(data, Enter(1).Concat(new[] { "wait 1.5",
                "click " + UI + "MainUIPanel/AnchorBottomRight/Offset/HelpButton", "wait 1",
                "click " + dialogs + "UnLockDialog/ConfirmButton", "wait 1", "show " + dialogs + "ErrorBuyDialog",
                "click " + dialogs + "ErrorBuyDialog/ConfirmButton", "wait 1",
                "click " + UI + "GoldUIPanel/AnchorCenter/Offset/BuyList/1/Button", "wait 1", "show " + dialogs + "UnLockDialog",
                "click " + dialogs + "UnLockDialog/ConfirmButton", "wait 1", "show " + dialogs + "HelpDialog" }).ToArray());
            var shows = run.Each();

            // shows[0] is the error dialog after the first confirm, with its not-enough-gold text.
            Assert.Contains("ErrorBuyDialog/DescribeLabel \"金币不足！\"", shows[0]);
            Assert.Contains("UnLockDialog/DiamondLabel \"20\"", shows[1]);
            Assert.Contains("HelpDialog/DescribeLabel \"书架上的书按颜色排列，密码藏在其中。\"", shows[2]);
            // The purchase spent all the seeded money, and the gold left after paying 20 for the
            // tips is 35.
            MeData me = SaveFolder.Read<MeData>(data);
            Assert.Equal(0, me.money);
            Assert.Equal(35, me.gold);
        }
    }
}
