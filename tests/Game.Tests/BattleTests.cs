/*
 * Plays saved games into fights and checks the panels the player shows, the log and the save files
 * afterwards. GuardsOpen and EnterGuards prepare and enter item 6 of chapter 1's level list, while
 * the third test enters the first level's secret night.
 */
using System;
using System.Linq;
using Scripts.Com.Game.IO.DataSave;
using Xunit;

namespace Game.Tests
{
    [Collection("save")]
    public class BattleTests
    {
        private const string UI = LevelTests.UI;

        /// <summary>A save with chapter 1 passed up to the guards' level, which is open.</summary>
        private static string GuardsOpen()
        {
            ChapterMessageData chapters = SaveFolder.Passed(6);
            // Item 6 is the guards' level; its isLock is cleared before the save folder is written
            // so that the book lets it be clicked.
            chapters.chapterDataArray[0].levelDataArray[6].isLock = false;
            return SaveFolder.With(chapters, SaveFolder.Me(0, 0, 5, TimeSpan.Zero));
        }

        private static string[] EnterGuards()
        {
            return new[] { "wait 1", "click " + ChapterTests.Chapters + "DragCollider", "wait 1",
                "drag " + LevelListTests.Book + "Background -100 0", "wait 0.5",
                "click " + LevelListTests.Book + "SelectLevelList/6/Background", "wait 2" };
        }

        [Fact]
        public void WithAWeaponTheGuardsAreBeatenOneHitASecondAndTheLastKillEndsTheLevel()
        {
            // Fifteen taps 0.2 s apart come to 3 s per guard, and the same list with L703 swapped
            // in attacks the second guard.
            string[] hit = Enumerable.Repeat(new[] { "tap Monster_L702", "wait 0.2" }, 15).SelectMany(c => c).ToArray();
            // One tap is made before Prop_L701 is picked up, the popup closed and bar slot 0
            // clicked; the HUD show after the next tap expects CurHp at 50 of 100.
            PlayerRun run = PlayerRun.Run(GuardsOpen(), EnterGuards().Concat(new[] {
                "tap Monster_L702", "wait 1", "show Monster_L702",
                "tap Prop_L701", "wait 3", LevelTests.ClosePopup, "wait 0.5",
                "click " + LevelTests.Bar + "0", "wait 0.5",
                "tap Monster_L702", "wait 2.3", "show HUD" }).Concat(hit).Concat(hit.Select(c => c.Replace("L702", "L703")))
                .Concat(new[] { "wait 4", "show " + LevelTests.Results + "Stars" }).ToArray());
            var shows = run.Each();
            Assert.Contains(shows[1], l => l.EndsWith("CurHp \"50/100\""));
            Assert.Contains("Stars/StarItem0/Star [Star]", shows[2]);
        }
    
        [Fact]
        public void AGuardThatCatchesMeFailsTheLevelAndTheUnpaidReviveLeavesTheOfferUntilCancelled()
        {
            string revive = LevelTests.UI + "ResultUIPanel/AnchorCenterRD/Offset/ReviveDialog/";
            // After Prop_L704 is tapped, a 12 s wait lets a guard reach the player. The revive
            // costs 2 and the payment fails, so the dialog stays until Cancel, after which the
            // fail panel with Restart shows.
            PlayerRun run = PlayerRun.Run(GuardsOpen(), EnterGuards().Concat(new[] {
                "tap Prop_L704", "wait 12", "show " + LevelTests.UI + "ResultUIPanel",
                "click " + revive + "ConfirmButton", "wait 1", "show " + LevelTests.UI + "ResultUIPanel",
                "click " + revive + "CancleButton", "wait 1", "show " + LevelTests.UI + "ResultUIPanel" }).ToArray());
            var shows = run.Each();

            Assert.Contains("Umeng FailLevel(level id= 10007isNight= False)", run.Log);
            Assert.Contains("ResultUIPanel/AnchorCenterRD/Offset/ReviveDialog/Cost/NumLabel \"2\"", shows[0]);
            Assert.DoesNotContain(shows[0], l => l.StartsWith("ResultUIPanel/AnchorCenter/"));
            Assert.Contains("OnPayFailed!", run.Log);
            Assert.Contains(shows[1], l => l.StartsWith("ResultUIPanel/AnchorCenterRD/Offset/ReviveDialog"));
            Assert.DoesNotContain(shows[2], l => l.StartsWith("ResultUIPanel/AnchorCenterRD/Offset/ReviveDialog"));
            Assert.Contains("ResultUIPanel/AnchorCenterFail/Offset/RestartButton [Restart]", shows[2]);
        }

        [Fact]
        public void ANightOfTheFirstLevelSpawnsMonstersWhoseKillsAreCountedAndPaidUntilTheWeaponWearsOut()
        {
            string data = SaveFolder.With(SaveFolder.Passed(1), SaveFolder.Me(0, 0, 5, TimeSpan.Zero));
            // Monsters 1 to 16 each get three taps 0.5 s apart, 48 taps in all, yet the save ends
            // with only 10 kills and 100 gold.
            string[] kills = Enumerable.Range(1, 16).SelectMany(i => Enumerable.Repeat(new[] { "tap Monster_" + i, "wait 0.5" }, 3).SelectMany(c => c)).ToArray();
            PlayerRun run = PlayerRun.Run(data, new[] { "wait 1", "click " + ChapterTests.Chapters + "DragCollider", "wait 1",
                "show " + LevelListTests.Book + "SelectLevelList/0",
                "click " + LevelListTests.Book + "SelectLevelList/0/SecretLevel", "wait 3",
                "show " + LevelTests.UI + "MainUIPanel" }.Concat(kills).Concat(new[] { "wait 3",
                "show " + LevelTests.UI + "ResultUIPanel/AnchorCenterNight" }).ToArray());
            var shows = run.Each();

            // The first level, once passed, shows its SecretLevel button; the night starts with a
            // Stick in the first prop slot and a kill count of 0.
            Assert.Contains("0/SecretLevel [SecretLevel]", shows[0]);
            Assert.Contains("MainUIPanel/AnchorBottomLeft/Offset/PropList/0/Background {Stick}", shows[1]);
            Assert.Contains("MainUIPanel/AnchorTopLeft/Offset/KillNum/CurrentNum \"0\"", shows[1]);
            Assert.Contains("AnchorCenterNight/Offset/GoldNum \"100\"", shows[2]);
            Assert.Contains("Umeng FinishLevel(level id= 10001 isNight= True)", run.Log);

            // Gold and the kill count are read back from the save files after the run, not from
            // the screen.
            MeData me = SaveFolder.Read<MeData>(data);
            Assert.Equal(100, me.gold);
            Assert.Equal(10, SaveFolder.Read<ChapterMessageData>(data).chapterDataArray[0].levelDataArray[0].killCount);
        }
    }
}
