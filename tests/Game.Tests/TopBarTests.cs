/*
 * Player runs that check the top bar against a prepared save. They cover the diamond, gold and
 * power labels, power growing back with its countdown, and the honour badge count. They also check
 * that the Setting, Return and FaceBook buttons swap panels and replace each other on the bar.
 * Both tests then read the MeData the Player saved, to check the new power and the last check
 * time.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Scripts.Com.Game.IO.DataSave;
using Xunit;

namespace Game.Tests
{
    [Collection("save")]
    public class TopBarTests
    {
        private const string Bar = "UI Root/Camera/CommanUIPanel/";
        private const string Right = "CommanUIPanel/AnchorTopRight/Offset/Buttons/";
        private const string Left = "CommanUIPanel/AnchorTopLeft/Offset/Buttons/";
        /// <summary>
        /// 1800 seconds, or 30 minutes, in ticks: the step for one power point that the assertions
        /// assume.
        /// </summary>
        private static readonly long Interval = TimeSpan.FromSeconds(1800).Ticks;

        [Fact]
        public void TheBarShowsTheSaveRegrowsPowerWithItsCountdownAndItsButtonsOpenSettingsTryFacebookAndReturn()
        {
            HonourDataMessage honours = SaveFolder.NewHonours();
            // One honour in state 1 makes the badge count "1".
            honours.honourDataArray[0].state = 1;
            // 2×1800+100 s have passed, so 2 power plus 2 intervals gives 4. The next point is 100
            // s into its 1800 s, so about 28:20 remain, less the time the run takes to start.
            MeData me = SaveFolder.Me(12, 34, 2, TimeSpan.FromSeconds(2 * 1800 + 100));
            string data = SaveFolder.With(me, honours);

            PlayerRun run = PlayerRun.Run(data, "wait 1", "show",
                "click " + Bar + "AnchorTopRight/Offset/Buttons/Setting", "wait 1", "show",
                "click " + Bar + "AnchorTopRight/Offset/Buttons/ReturnButton", "wait 1", "show",
                "click " + Bar + "AnchorTopRight/Offset/Buttons/FaceBook", "wait 0.5");
            var shows = run.Each();
            var first = shows[0];
            Assert.Contains(Left + "Diamond/Label \"12\"", first);
            Assert.Contains(Left + "Gold/Label \"34\"", first);
            Assert.Contains(Left + "Power/Label \"4\"", first);
            string countdown = first.Single(l => l.StartsWith(Left + "Power/TimeLabel "));
            // The allowed 27 or 28 minutes cover 28:20 minus the startup time.
            Assert.Matches("\"2[78]:\\d\\d\"$", countdown);
            Assert.Contains(Right + "Honour/Animation/Label \"1\"", first);
            Assert.Contains(Right + "Honour/Animation/Icon [Badge]", first);
            Assert.Contains(Right + "FaceBook [FaceBook]", first);
            Assert.DoesNotContain(first, l => l.StartsWith(Right + "ReturnButton"));

            var setting = shows[1];
            Assert.Contains("SettingUIPanel", setting);
            // The settings panel replaces the chapter selection panel.
            Assert.DoesNotContain("SelectChapterUIPanel", setting);
            Assert.Contains(Right + "ReturnButton [Return]", setting);
            Assert.DoesNotContain(setting, l => l.StartsWith(Right + "FaceBook"));

            var back = shows[2];
            Assert.DoesNotContain("SettingUIPanel", back);
            Assert.Contains("SelectChapterUIPanel", back);
            Assert.Contains(Right + "FaceBook [FaceBook]", back);
            Assert.DoesNotContain(back, l => l.StartsWith(Right + "ReturnButton"));
            // The FaceBook click writes this message to the game log.
            Assert.Contains("fb  login success !", run.Log);

            MeData saved = SaveFolder.Read<MeData>(data);
            Assert.Equal(4, saved.power);
            // The clock moves forward by exactly two intervals, not to the present, so the 100 s
            // already spent on the next point are kept.
            Assert.Equal(me.lastCheckTime + 2 * Interval, saved.lastCheckTime);
        }

        [Fact]
        public void PowerGrowsBackOnlyToTheMaximumAndItsClockRestartsThere()
        {
            // Ten intervals on 3 power would give 13, but power stops at 5.
            string data = SaveFolder.With(SaveFolder.Me(0, 0, 3, TimeSpan.FromSeconds(10 * 1800)));
            long started = DateTime.Now.Ticks;

            var shown = PlayerRun.Run(data, "wait 1", "show " + Bar + "AnchorTopLeft/Offset/Buttons/Power").Shown();

            Assert.Contains("Power/Label \"5\"", shown);
            // At the maximum the countdown is empty.
            Assert.Contains("Power/TimeLabel \"\"", shown);
            MeData saved = SaveFolder.Read<MeData>(data);
            Assert.Equal(5, saved.power);
            // The clock was reset to a time during the run, which started was taken just before,
            // instead of being moved forward by whole intervals.
            Assert.InRange(saved.lastCheckTime, started, DateTime.Now.Ticks);
        }
    }
}
