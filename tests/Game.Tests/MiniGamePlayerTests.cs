/*
 * Plays each mini-game of the study from one shared Player session. The StudySession fixture
 * enters the study once. Each test taps one object, waits for the panel it opens, drives it with
 * clicks, drags or keys, and checks the shown lines until the panel closes. Until polls by sending
 * short waits with a show and checking whether the output reports no active object; Open and
 * Closes wrap it around each test. Board and MergeDrag read the 2048 board and pick a drag that
 * merges two tiles. Because all the tests share the session, each must leave its mini-game closed
 * for the next one, and Closes asserts that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The study (chapter 1, level 3) entered once in one Player; each of its objects opens a mini-game.</summary>
    public sealed class StudySession : IDisposable
    {
        /// <summary>
        /// One Player process for every test in the class; the fixture owns it and disposes it.
        /// </summary>
        internal readonly PlayerSession player;

        public StudySession()
        {
            // Passed(2) opens the third level, the study.
            player = new PlayerSession(SaveFolder.With(SaveFolder.Passed(2), SaveFolder.Me(0, 0, 5, TimeSpan.Zero)));
            // Enters the study once, for every test that follows.
            player.Send(LevelTests.Enter(2));
        }

        public void Dispose()
        {
            // xUnit disposes a class fixture after all the class's tests have run, so the Player
            // is stopped only then.
            player.Dispose();
        }
    }

    /// <summary>Each mini-game opened by tapping its object in the study and played from the Player, as the events open them.</summary>
    [Collection("save")]
    public class MiniGamePlayerTests : IClassFixture<StudySession>
    {
        /// <summary>
        /// The line the success prefab shows when a mini-game is won.
        /// </summary>
        private const string Success = "Offset/SuccessPrefab(Clone) \"Success!\"";
        private readonly PlayerSession player;

        /// <summary>
        /// xUnit hands the same StudySession to every test instance, so all the tests drive one
        /// Player.
        /// </summary>
        public MiniGamePlayerTests(StudySession study)
        {
            player = study.player;
        }

        /// <summary>Runs frames until the object at the path is shown (or gone); false after some seconds.</summary>
        private bool Until(string path, bool shown = true)
        {
            // 40 polls of 0.2 seconds allow about 8 seconds of game time.
            for (int i = 0; i < 40; i++)
            {
                // The Player's output holds "! no active object" when the path is missing. With
                // shown true the loop stops once the marker is absent; with shown false it stops
                // once the marker appears.
                if (player.Send("wait 0.2", "show " + path).Output.Contains("! no active object") != shown) return true;
            }
            return false;
        }

        /// <summary>Taps the object, waits for the panel it opens and gives the path of the panel's AnchorCenter/Offset/.</summary>
        private string Open(string prop, string panel)
        {
            player.Send("tap " + prop);
            // The message names the prop, so a failure shows which tap opened nothing.
            Assert.True(Until(LevelTests.UI + panel), prop + " opened no " + panel);
            return LevelTests.UI + panel + "/AnchorCenter/Offset/";
        }

        private void Closes(string game)
        {
            // The panel must be gone, with no exception logged, before the next test taps another
            // object.
            Assert.True(Until(game, false), game + " stayed open");
            Assert.DoesNotContain("Exception", player.Log);
        }

        private List<string> Show(string path, params string[] commands)
        {
            // The show runs after the other commands, so Shown gives the panel as they left it.
            return player.Send(commands.Concat(new[] { "show " + path }).ToArray()).Shown();
        }

        [Fact]
        public void SudokuFromTheStudyIsFilledToSuccess()
        {
            string game = Open("Prop_L304", "SudokuUIPanel");
            // Cells and digits alternate: 0|2 gets 4, 4|4 gets 5 and 8|8 gets 9. An even k clicks
            // the board cell, an odd k the number key.
            string[] puts = { "0|2", "4", "4|4", "5", "8|8", "9" };
            List<string> shown = Show(game, puts.Select((p, k) => "click " + game + (k % 2 == 0 ? "SudokuGame/" : "InputNum/") + p).ToArray());
            // Checks that the digit picked after cell 4|4 landed there.
            Assert.Contains("Offset/SudokuGame/4|4/Label \"5\"", shown);
            Assert.Contains(Success, shown);
            Closes(game);
        }

        [Fact]
        public void RotatingCodeFromTheStudySucceedsWhenTheTurnThatLeavesTheCodeUncoveredEnds()
        {
            string game = Open("Prop_L305", "RotatePWUIPanel");
            // One click on a number in the rotating layer starts the turn.
            string numbers = "click " + game + "RotatePWGame/LayerItem(Clone)/1|1";
            // The success is not shown as soon as the click lands; it comes only when the turn
            // ends.
            Assert.DoesNotContain(Success, Show(game, numbers));
            Assert.True(Until(game + "SuccessPrefab(Clone)"));
            Closes(game);
        }

        [Fact]
        public void KeypadCodeFromTheStudyFailsOnAWrongCodeAndSucceedsOnTheRightOne()
        {
            string game = Open("Prop_L306", "InputPWUIPanel");
            // A code becomes one click per digit and then Enter: "259" clicks NumItem2, NumItem5
            // and NumItem9, then NumItemEnter.
            Func<string, string[]> type = code => code.Select(d => "click " + game + "SpriteInput/NumButtons/NumItem" + d).Append("click " + game + "SpriteInput/NumItemEnter").ToArray();
            List<string> shown = Show(game + "SpriteInput/Input", type("259"));
            // After a wrong code, the input field is empty and the text reads WRONG ANSWER.
            Assert.Equal(new[] { "Input", "Input/Label \"\"", "Input/TextLabel \"WRONG ANSWER\"" }, shown);
            // The right code, 2580, is typed after 1.6 seconds.
            shown = Show(game + "SpriteInput/Input", type("2580").Prepend("wait 1.6").ToArray());
            Assert.Contains("Input/TextLabel \"CORRECT ANSWER\"", shown);
            Closes(game);
        }

        [Fact]
        public void CodeWheelsFromTheStudyTurnToTheCodeAndSucceed()
        {
            string game = Open("Prop_L307", "InputPWUIPanel");
            // Three, seven and two clicks on wheels 0, 1 and 2.
            List<string> shown = Show(game + "ClickPassWordList", new[] { 0, 0, 0, 1, 1, 1, 1, 1, 1, 1, 2, 2 }.Select(w => "click " + game + "ClickPassWordList/" + w).ToArray());
            // Split(' ')[1] keeps the quoted text, so the three wheel labels must read 3, 7 and 2
            // in order.
            Assert.Equal(new[] { "\"3\"", "\"7\"", "\"2\"" }, shown.Where(l => l.Contains("/Label ")).Select(l => l.Split(' ')[1]));
            Assert.True(Until(game + "SuccessPrefab(Clone)"));
            Closes(game);
        }

        [Fact]
        public void CluePictureFromTheStudyShowsItsPictureAndCloses()
        {
            string game = Open("Prop_L308", "ClueUIPanel");
            // The clue panel shows its picture as the Icon sprite.
            Assert.Contains("Offset/ClueUIGame/Icon {Clue1}", Show(game));
            player.Send("click " + game + "CloseButton");
            Closes(game);
        }

        [Fact]
        public void CardPairsFromTheStudyAreReadOffTheBoardAndPairedToSuccessAfterAReopen()
        {
            string game = Open("Prop_L301", "TurnOverUIPanel");
            List<string> board = Show(game);
            // Gives a card's face, such as "[btn_x]", from the first Sprite line under that card.
            Func<string, string> face = card => board.First(l => l.StartsWith("Offset/TurnOverList/" + card + "/Sprite [")).Split(' ')[1];
            // A card whose face differs from card 0|0's; Split('/')[2] is the card's name in a
            // line such as "Offset/TurnOverList/1|2/Sprite [...]".
            string other = board.Where(l => l.Contains("/Sprite [")).Select(l => l.Split('/')[2]).First(card => face(card) != face("0|0"));
            // two cards that differ leave the second one open when the game is closed
            player.Send("click " + game + "TurnOverList/0|0", "click " + game + "TurnOverList/" + other, "wait 1", "click " + game + "CloseButton");
            Closes(game);
            // Reopened, the board still shows the card left open.
            game = Open("Prop_L301", "TurnOverUIPanel");
            board = Show(game);
            // Six pairs clear the board.
            for (int pair = 0; pair < 6; pair++)
            {
                // face down: SpriteAsk shows its back; the face under it is Sprite [btn_<type>]
                string[] down = board.Where(l => l.EndsWith("/SpriteAsk [btn_back]")).Select(l => l.Split('/')[2]).ToArray();
                // Groups the face-down cards by face and takes a face with both its cards still
                // down. The card left open after the reopen leaves its face with a single card
                // down, so that face is skipped.
                string[] two = down.GroupBy(card => board.First(l => l.StartsWith("Offset/TurnOverList/" + card + "/Sprite [")).Split(' ')[1]).First(g => g.Count() == 2).ToArray();
                board = Show(game, "click " + game + "TurnOverList/" + two[0], "click " + game + "TurnOverList/" + two[1], pair < 5 ? "wait 1" : "wait 0.5");
            }
            // No card is face down, and the game shows its success.
            Assert.DoesNotContain(board, l => l.EndsWith("/SpriteAsk [btn_back]"));
            Assert.Contains(Success, board);
            Closes(game);
        }

        [Fact]
        public void PicturePuzzleFromTheStudyTakesEscapeOnItsTipsFirstSlidesToSuccessAndTurnsToSuccess()
        {
            // The tips panel that opens over a puzzle before it can be played.
            string tips = LevelTests.UI + "MiniGameTipsUIPanel/AnchorCenter/Offset/";
            string game = Open("Prop_L302", "PluzzleUIPanel");
            // The first puzzle opens with its tips up.
            Assert.Contains("Offset/Label \"拖动滑块完成拼图！\"", Show(tips));
            // Escape closes the tips instead of a click.
            player.Send("key Escape");
            Assert.True(Until(tips, false));
            // a drag off the board's edge moves nothing and leaves nothing for the next drag
            player.Send("drag " + game + "PluzzleGame/0|0 -40 0", "drag " + game + "PluzzleGame/2|1 0 30", "drag " + game + "PluzzleGame/2|2 -30 0");
            // The drags are followed by a wait for the success prefab.
            Assert.True(Until(game + "SuccessPrefab(Clone)"));
            Closes(game);

            // The second puzzle, opened from L303, is solved by clicks.
            game = Open("Prop_L303", "PluzzleUIPanel");
            // Here the tips are closed by clicking their background. Then 0|0 is clicked once and
            // 1|1 twice.
            player.Send("click " + tips + "Background", "click " + game + "PluzzleGame/0|0", "click " + game + "PluzzleGame/1|1", "click " + game + "PluzzleGame/1|1");
            Assert.True(Until(game + "SuccessPrefab(Clone)"));
            Closes(game);
        }

        /// <summary>The tiles shown on the 2048 board, by row and column.</summary>
        private static int[,] Board(List<string> shown)
        {
            // Cells with no tile stay 0.
            int[,] board = new int[4, 4];
            // Lines that end in a non-empty quoted label are tiles; an empty label "" is an empty
            // cell.
            foreach (string line in shown.Where(l => l.EndsWith("\"") && !l.EndsWith("\"\"")))
            {
                // A line such as "NumberGame/1|2/Label \"4\"" gives "1|2", so board[1, 2] becomes
                // 4.
                string[] cell = line.Split('/')[1].Split('|');
                board[int.Parse(cell[0]), int.Parse(cell[1])] = int.Parse(line.Split('"')[1]);
            }
            return board;
        }

        /// <summary>A drag that merges two tiles (equal neighbours, gaps aside, in a row or a column), or null.</summary>
        private static string MergeDrag(int[,] board)
        {
            // Zeros are dropped from each row and column before neighbours are compared, so the
            // row 2, 0, 2, 4 becomes 2, 2, 4 and returns the horizontal drag.
            for (int line = 0; line < 4; line++)
            {
                int[] row = Enumerable.Range(0, 4).Select(k => board[line, k]).Where(v => v != 0).ToArray();
                int[] column = Enumerable.Range(0, 4).Select(k => board[k, line]).Where(v => v != 0).ToArray();
                if (row.Zip(row.Skip(1)).Any(p => p.First == p.Second)) return "-100 0";
                if (column.Zip(column.Skip(1)).Any(p => p.First == p.Second)) return "0 100";
            }
            // Null means no drag along any row or column can merge two tiles.
            return null;
        }

        [Fact]
        public void TwoThousandFortyEightFromTheStudyMovesAndMergesTilesOnDrags()
        {
            string game = Open("Prop_L309", "NumberGameUIPanel");
            string drag = "drag " + game + "DragCollider ";
            int[,] board = Board(Show(game + "NumberGame"));
            string[] others = { "0 100", "100 0", "0 -100", "-100 0" };
            // Drags cycle through the four directions for up to 12 moves until MergeDrag finds a
            // merge.
            for (int move = 0; MergeDrag(board) == null && move < 12; move++) board = Board(Show(game + "NumberGame", drag + others[move % 4]));
            int[,] merged = Board(Show(game + "NumberGame", drag + MergeDrag(board)));
            // A merge keeps the tiles' sum, so the growth is the one new tile: 2 or 4.
            Assert.Contains(merged.Cast<int>().Sum() - board.Cast<int>().Sum(), new[] { 2, 4 });
            // A merge frees one cell and the new tile fills one, so the count of tiles cannot
            // grow.
            Assert.True(merged.Cast<int>().Count(v => v != 0) <= board.Cast<int>().Count(v => v != 0));
            // The close button ends the game, which Closes then checks.
            player.Send("click " + game + "CloseButton");
            Closes(game);
        }
    }
}
