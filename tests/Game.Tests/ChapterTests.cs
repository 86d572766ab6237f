/*
 * Plays one scripted session on the chapter picker and checks both what it prints and the save it
 * leaves. PlayerRun.Run replays drag, click, wait and show steps on a save folder built by
 * SaveFolder. run.Each then gives the lines printed by each show step, indexed in the order of
 * those steps. Finally the save is read back to confirm the purchase. The other test classes reuse
 * the path prefixes declared here.
 */
using System;
using System.Linq;
using Scripts.Com.Game.IO.DataSave;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The xUnit collection "save" keeps this class from running in parallel with the other classes
    /// in that collection.
    /// </summary>
    [Collection("save")]
    public class ChapterTests
    {
        internal const string Chapters = "UI Root/Camera/SelectChapterUIPanel/AnchorCenter/Offset/";
        internal const string Items = "SelectChapterUIPanel/AnchorCenter/Offset/MyDragPanel/SelectChapterList/";
        internal const string Unlock = "UI Root/Camera/SystemDialogUIPanel/AnchorCenter/Offset/UnLockChapter/";
        private const string Role = "SelectChapterUIPanel/AnchorBottom/Offset/SelectChapterList/ChapterItemRole(Clone)/Sprite ";

        [Fact]
        public void DragAndArrowsBrowseTheChaptersAndALockedOneIsBoughtWithDiamondsSavedAndOpened()
        {
            // The first argument of Me is read back below as money: 50 diamonds, less the 30 the
            // dialog asks, leaves the 20 asserted at the end.
            string data = SaveFolder.With(SaveFolder.Me(50, 0, 5, TimeSpan.Zero));

            PlayerRun run = PlayerRun.Run(data, "wait 1",
                "drag " + Chapters + "DragCollider -400 0", "wait 0.5", "show",
                "click " + Chapters + "ArrowLeft", "wait 0.5", "show",
                "click " + Chapters + "ArrowRight", "wait 0.5", "click " + Chapters + "DragCollider", "wait 0.5", "show",
                "click " + Unlock + "Invite", "wait 0.5", "show",
                "click " + Chapters + "DragCollider", "wait 0.5", "click " + Unlock + "DiamondOpen", "wait 0.5", "show",
                "click " + Chapters + "DragCollider", "wait 0.5", "show");
            // shows[0] follows the drag, [1] ArrowLeft, [2] the open unlock dialog, [3] Invite,
            // [4] DiamondOpen and [5] the chapter being opened.
            var shows = run.Each();

            Assert.Contains(Role + "[2]", shows[0]);
            Assert.Contains("SelectChapterUIPanel/AnchorCenter/Offset/ArrowLeft [ArrowLeft]", shows[0]);
            Assert.DoesNotContain(shows[0], l => l.Contains("ArrowRight"));
            Assert.Contains(Role + "[1]", shows[1]);
            Assert.Contains("SelectChapterUIPanel/AnchorCenter/Offset/ArrowRight [ArrowRight]", shows[1]);
            Assert.DoesNotContain(shows[1], l => l.Contains("ArrowLeft"));

            string dialog = "SystemDialogUIPanel/AnchorCenter/Offset/UnLockChapter/";
            Assert.Contains(dialog + "DiamondCost/Background [ResultSmallDiamond]", shows[2]);
            Assert.Contains(dialog + "DiamondCost/Label \"30\"", shows[2]);
            Assert.Contains(dialog + "InviteLabel \"[0e9a9f]3 [524110]位好友解锁关卡\"", shows[2]);
            Assert.DoesNotContain(shows[3], l => l.StartsWith("SystemDialogUIPanel"));
            Assert.Contains("FB invite failed", run.Log);
            // With no friends to spend, Invite fails and closes the dialog, and the chapter keeps
            // its Lock sprite.
            Assert.Contains(Items + "chapterItemArray1/Lock [Lock]", shows[3]);

            Assert.Contains("CommanUIPanel/AnchorTopLeft/Offset/Buttons/Diamond/Label \"20\"", shows[4]);
            // A Lock line with no sprite name is how the bought chapter prints.
            Assert.Contains(Items + "chapterItemArray1/Lock", shows[4]);
            Assert.DoesNotContain(shows[4], l => l.StartsWith("SystemDialogUIPanel"));

            Assert.DoesNotContain(shows[5], l => l.StartsWith("SelectChapterUIPanel"));
            string[] levels = shows[5].Where(l => l.EndsWith("关\"") && l.Contains("/LevelName ")).ToArray();
            Assert.Equal(new[] { "第1关", "第2关", "第3关" }, levels.Select(l => l.Split('"')[1]));

            Assert.True(SaveFolder.Read<ChapterMessageData>(data).chapterDataArray[1].isOpen);
            Assert.Equal(20, SaveFolder.Read<MeData>(data).money);
        }
    }
}
