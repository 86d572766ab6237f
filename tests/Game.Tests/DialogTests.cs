/*
 * Drives the unlock dialog for the second chapter through three outcomes and checks both the
 * printed UI and the save. The save is seeded with four usable friend ids and only 20 diamonds,
 * fewer than the 30 the dialog asks. DiamondOpen must therefore be refused, while Invite must
 * succeed. A tap on the dialog's background must close it without changing anything.
 */
using System;
using Scripts.Com.Game.IO.DataSave;
using Xunit;

namespace Game.Tests
{
    [Collection("save")]
    public class DialogTests
    {
        [Fact]
        public void TheUnlockDialogClosesOnItsBackgroundSaysWhenDiamondsAreShortAndTakesInvitedFriends()
        {
            ChapterMessageData chapters = SaveFolder.NewChapters();
            chapters.remainUseableFBIdList.AddRange(new[] { "f1", "f2", "f3", "f4" });
            string data = SaveFolder.With(SaveFolder.Me(20, 0, 5, TimeSpan.Zero), chapters);
            string chapter = ChapterTests.Chapters + "DragCollider";

            PlayerRun run = PlayerRun.Run(data, "wait 1", "drag " + chapter + " -400 0", "wait 0.5",
                "click " + chapter, "wait 0.5", "show UI Root/Camera/SystemDialogUIPanel",
                "click " + ChapterTests.Unlock + "Background", "wait 0.5", "show",
                "click " + chapter, "wait 0.5", "click " + ChapterTests.Unlock + "DiamondOpen", "wait 0.5", "show UI Root/Camera/SystemDialogUIPanel",
                "click UI Root/Camera/SystemDialogUIPanel/AnchorCenter/Offset/TextDialog/ConfirmButton", "wait 0.5", "show",
                "click " + chapter, "wait 0.5", "click " + ChapterTests.Unlock + "Invite", "wait 0.5", "show");
            // shows[0] is the open dialog, [1] follows the Background tap, [2] the refused
            // purchase, [3] its confirmation and [4] the invite.
            var shows = run.Each();

            Assert.Contains("SystemDialogUIPanel/Mask [Mask]", shows[0]);
            Assert.Contains("SystemDialogUIPanel/AnchorCenter/Offset/UnLockChapter/DiamondCost/Label \"30\"", shows[0]);
            Assert.DoesNotContain(shows[1], l => l.StartsWith("SystemDialogUIPanel"));
            Assert.Contains(ChapterTests.Items + "chapterItemArray1/Lock [Lock]", shows[1]);

            string text = "SystemDialogUIPanel/AnchorCenter/Offset/TextDialog/";
            Assert.Contains(text + "Label \"提   示\"", shows[2]);
            Assert.Contains(text + "DescribeLabel \"钻石不足！\"", shows[2]);
            Assert.Contains(text + "ConfirmButton/Label \"确定\"", shows[2]);
            // The short-diamonds message replaces the unlock dialog rather than stacking on top of
            // it.
            Assert.DoesNotContain(shows[2], l => l.Contains("/UnLockChapter"));
            Assert.DoesNotContain(shows[3], l => l.StartsWith("SystemDialogUIPanel"));
            Assert.Contains("CommanUIPanel/AnchorTopLeft/Offset/Buttons/Diamond/Label \"20\"", shows[3]);

            Assert.Contains(ChapterTests.Items + "chapterItemArray1/Lock", shows[4]);
            // The diamonds are still 20 after the invite, so unlocking through friends costs
            // nothing.
            Assert.Contains("CommanUIPanel/AnchorTopLeft/Offset/Buttons/Diamond/Label \"20\"", shows[4]);
            ChapterMessageData saved = SaveFolder.Read<ChapterMessageData>(data);
            Assert.True(saved.chapterDataArray[1].isOpen);
            // The invite spends three of the four usable ids and leaves f4 for later.
            Assert.Equal(new[] { "f4" }, saved.remainUseableFBIdList);
        }
    }
}
