/*
 * Checks the Facebook flow against a friends file that the game reads from the save folder. Each
 * line holds an id, a number and a name that may contain spaces. A first session signs in, shares
 * and invites, which records every listed friend as invited. At a later sign-in, friends listed
 * with 9999 move from the invited list to the usable list. The chapter-two invite then spends
 * three usable ids to open the chapter. SignInAndInviteForChapterTwo is that later session, shared
 * by both tests.
 */
using System;
using System.IO;
using Scripts.Com.Game.IO.DataSave;
using Xunit;

namespace Game.Tests
{
    [Collection("save")]
    public class FacebookTests
    {
        /// <summary>
        /// The first click on this button signs in; the following click in the first test opens the
        /// Facebook dialog.
        /// </summary>
        private const string Button = "click UI Root/Camera/CommanUIPanel/AnchorTopRight/Offset/Buttons/FaceBook";
        private const string Dialog = "UI Root/Camera/SystemDialogUIPanel/AnchorCenter/Offset/FaceBookDialog/";

        private static string WithFriends(ChapterMessageData chapters, string friends)
        {
            string data = SaveFolder.With(SaveFolder.Me(0, 0, 5, TimeSpan.Zero), chapters);
            // The file is written into the save folder after SaveFolder.With has created it.
            File.WriteAllText(Path.Combine(data, "facebook_friends.txt"), friends);
            return data;
        }

        private static PlayerRun SignInAndInviteForChapterTwo(string data)
        {
            string chapter = ChapterTests.Chapters + "DragCollider";
            return PlayerRun.Run(data, "wait 1", Button, "wait 1", "drag " + chapter + " -400 0", "wait 0.5",
                "click " + chapter, "wait 0.5", "click " + ChapterTests.Unlock + "Invite", "wait 0.5", "show");
        }

        [Fact]
        public void SignedInThePlayerSharesAndInvitesAndFriendsWhoPlayedUnlockChapterTwoAtTheNextSignIn()
        {
            string data = WithFriends(SaveFolder.NewChapters(), "f1 9999 Ann Lee\nf2 9999 Bo\nf3 9999 Cy\nf4 5 Di\n");

            // The dialog closes after each action, so the button is clicked again before
            // FBSharePicture and again before FBInvite.
            PlayerRun first = PlayerRun.Run(data, "wait 1", Button, "wait 0.5", Button, "wait 0.5", "show " + Dialog,
                "click " + Dialog + "FBShare", "wait 0.5", Button, "wait 0.5", "click " + Dialog + "FBSharePicture", "wait 0.5",
                Button, "wait 0.5", "click " + Dialog + "FBInvite", "wait 0.5", "show");
            var shows = first.Each();

            Assert.Contains("FaceBookDialog/FBShare/Label \"分  享\"", shows[0]);
            Assert.DoesNotContain(shows[1], l => l.StartsWith("SystemDialogUIPanel"));
            Assert.Contains("set  score  Result: true", first.Log);
            Assert.Contains("{\"id\":\"1\"}", first.Log);
            Assert.Contains("{\"id\":\"2\"}", first.Log);
            // Every friend in the file is saved as invited, in the file's order.
            Assert.Equal(new[] { "f1", "f2", "f3", "f4" }, SaveFolder.Read<ChapterMessageData>(data).invitefriendsIDList);

            var shown = SignInAndInviteForChapterTwo(data).Shown();

            Assert.Contains(ChapterTests.Items + "chapterItemArray1/Lock", shown);
            ChapterMessageData saved = SaveFolder.Read<ChapterMessageData>(data);
            Assert.True(saved.chapterDataArray[1].isOpen);
            Assert.Empty(saved.remainUseableFBIdList);
            // f1 to f3, listed with 9999, were made usable and spent on the unlock, while f4,
            // listed with 5, stays invited.
            Assert.Equal(new[] { "f4" }, saved.invitefriendsIDList);
        }

        [Fact]
        public void TooFewFriendsWhoPlayedSpendNothingAndAFriendWhoPlaysLaterStillCounts()
        {
            ChapterMessageData chapters = SaveFolder.NewChapters();
            chapters.invitefriendsIDList.AddRange(new[] { "f1", "f2", "f3" });
            string data = WithFriends(chapters, "f1 9999 Ann\nf2 9999 Bo\nf3 0 Cy\n");

            var shown = SignInAndInviteForChapterTwo(data).Shown();

            Assert.Contains(ChapterTests.Items + "chapterItemArray1/Lock [Lock]", shown);
            ChapterMessageData saved = SaveFolder.Read<ChapterMessageData>(data);
            Assert.False(saved.chapterDataArray[1].isOpen);
            // Two usable friends are short of the three the unlock needs, so none is spent and the
            // chapter stays locked. The order of both saved lists is checked as well.
            Assert.Equal(new[] { "f1", "f2" }, saved.remainUseableFBIdList);
            Assert.Equal(new[] { "f3", "f1", "f2" }, saved.invitefriendsIDList);

            // Once f3 is also listed with 9999, a second session has three usable friends and
            // opens the chapter.
            File.WriteAllText(Path.Combine(data, "facebook_friends.txt"), "f1 9999 Ann\nf2 9999 Bo\nf3 9999 Cy\n");
            SignInAndInviteForChapterTwo(data);
            Assert.True(SaveFolder.Read<ChapterMessageData>(data).chapterDataArray[1].isOpen);
        }
    }
}
