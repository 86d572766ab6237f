/*
 * Checks honours from two sides. HonourTests claims a seeded claimable honour through the UI. It
 * checks the badge, the diamond reward and the saved order across a restart. HonourProgressTests
 * feeds play reports straight into TargetMgr in the game booted in this process. It reads the live
 * honour data to see counts, states and the sort order change.
 */
using System;
using System.Linq;
using SaveDataTools;
using Scripts.Com.Game;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module.HonourUI;
using Scripts.Com.Game.Module.Target;
using Xunit;

namespace Game.Tests
{
    [Collection("save")]
    public class HonourTests
    {
        private const string Badge = "CommanUIPanel/AnchorTopRight/Offset/Buttons/Honour/Animation/";
        private const string Diamonds = "CommanUIPanel/AnchorTopLeft/Offset/Buttons/Diamond/Label";
        private const string Item = "HonourUIPanel/AnchorCenter/Offset/MyDragPanel/HonourItemList/";

        [Fact]
        public void AClaimableHonourComesFirstAndClaimingItPaysAtOnceFliesTheIconAndMovesItLastSaved()
        {
            // honour 2 "通关3次" pays 5 diamonds
            string data = SaveFolder.With(SaveFolder.Claimable("2"));
            // The last show of CommanUIPanel comes after the claim and a one-second wait, once the
            // reward effect has run.
            PlayerRun run = PlayerRun.Run(data, "wait 1", "show UI Root/Camera/CommanUIPanel",
                "click UI Root/Camera/CommanUIPanel/AnchorTopRight/Offset/Buttons/Honour", "wait 1", "show UI Root/Camera/HonourUIPanel",
                "click UI Root/Camera/" + Item + "0/CompleteButton", "show UI Root/Camera/HonourUIPanel", "wait 1", "show UI Root/Camera/CommanUIPanel");
            // Shown gathers the lines of every show step. That is how the badge label can be
            // asserted both as 1 before the claim and as empty after it.
            var shown = run.Shown();
            Assert.Contains(Badge + "Label \"1\"", shown);
            Assert.Contains(Badge + "Icon [Badge]", shown);
            Assert.Contains(Item + "0/Title \"小有所成\"", shown);
            Assert.Contains(Item + "0/Award/Icon [DiamondPass]", shown);
            Assert.Contains(Item + "0/CompleteButton", shown);
            Assert.Contains("HonourUIPanel/HonourEffectPrefab(Clone) [Diamond]", shown);
            // The claimed honour is now item 5 and is marked as already received.
            Assert.Contains(Item + "5/GetTips \"该奖励已领取\"", shown);
            Assert.Contains(Diamonds + " \"5\"", shown);
            Assert.Contains(Badge + "Label \"\"", shown);

            // A fresh session on the same save checks that the claim, the diamonds and the new
            // order were written to disk.
            PlayerRun again = PlayerRun.Run(data, "wait 1", "click UI Root/Camera/CommanUIPanel/AnchorTopRight/Offset/Buttons/Honour", "wait 1", "show");
            shown = again.Shown();
            Assert.Contains(Diamonds + " \"5\"", shown);
            Assert.Contains(Badge + "Label \"\"", shown);
            Assert.Contains(Item + "5/Title \"小有所成\"", shown);
            Assert.Contains(Item + "5/GetTips \"该奖励已领取\"", shown);
        }
    }

    /// <summary>Progress from play, reported through TargetMgr, in the game booted in this process.</summary>
    [Collection("game")]
    public class HonourProgressTests
    {
        private static HonourData Honour(string id)
        {
            // First throws when no honour has the id, which fails the test at once.
            return GameData.GetDataHandle<HonourDataHandle>().baseMessageData.honourDataArray.First(h => h.baseAttributeID == id);
        }

        [Fact]
        public void MatchingPlayCountsTowardsAnHonourUntilItIsClaimableAndSortedFirst()
        {
            InProcessGame.Boot();
            // Honour 4 counts StarNum reports and honour 1 counts Pass reports for card 10001; the
            // Pass for 10002 below counts for neither.
            HonourData stars = Honour("4"), pass = Honour("1");
            for (int i = 0; i < 5; i++) TargetMgr.instance.Excute(TargetConditionType.StarNum, null, null, 1);
            TargetMgr.instance.Excute(TargetConditionType.Pass, "10002", null, 1);
            Assert.Equal(5, stars.completeTimes);
            Assert.Equal(TaskState.NoCompele, stars.state);
            Assert.Equal(0, pass.completeTimes);
            Assert.Equal(0, Honour("3").completeTimes);

            // The sixth star makes honour 4 claimable. A seventh report still leaves its count at
            // 6.
            TargetMgr.instance.Excute(TargetConditionType.StarNum, null, null, 1);
            TargetMgr.instance.Excute(TargetConditionType.Pass, "10001", null, 1);
            Assert.Equal(TaskState.PASS, stars.state);
            Assert.Equal(TaskState.PASS, pass.state);
            TargetMgr.instance.Excute(TargetConditionType.StarNum, null, null, 1);
            Assert.Equal(6, stars.completeTimes);
            HonourData[] order = GameData.GetDataHandle<HonourDataHandle>().baseMessageData.honourDataArray;
            // Sorting the ids only checks that both claimable honours lead the array, in either
            // order.
            Assert.Equal(new[] { "1", "4" }, order.Take(2).Select(h => h.baseAttributeID).OrderBy(id => id));
            Assert.Equal(2, GameData.GetDataHandle<HonourDataHandle>().GetAvailAbleNum());
        }
    }
}
