/*
 * Exercises level rules on the game booted in this process, without going through the player's
 * menus. Each test either enters a card with AppMap or builds a BaseDisplay of its own. It
 * advances the engine with PlayerLoop.RunFrame, InProcessGame.Frames or RunFor, then asserts on
 * the live map, displays and MeVo. The finally blocks exit the card, clear controllers and restore
 * any table, handler, culture or honour they changed. Every test in the "game" collection shares
 * that state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Com.Game.StaticVo;
using Com.Game.StaticVo.Manager;
using SaveDataTools;
using Scripts.Com.Game;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module.Events;
using Scripts.Com.Game.Module.Events.Vo;
using Scripts.Com.Game.Module.HonourUI;
using Scripts.Com.Game.Module.MainUI;
using Scripts.Com.Game.Module.Plot;
using Scripts.Com.Game.Module.ResultUI;
using Scripts.Com.Game.Vo;
using UnityBase.Com.Base;
using UnityBase.Com.Base.Display;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The level rules underneath the level jobs, on the game booted in this process.</summary>
    [Collection("game")]
    public class LevelRuleTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so Boot runs before every test but only boots
        /// the game on its first call.
        /// </summary>
        public LevelRuleTests()
        {
            InProcessGame.Boot();
        }

        [Fact]
        public void LayoutRowsBecomeDisplaysWithTheirClickAndPropEvents()
        {
            MeVo.instance.isNight = false;
            MapDataMgr.instance.Init(BaseDataMgr.instance.GetCardVo("10002"));
            try
            {
                // L203 has a single prop-click event, which needs prop 5006 and runs event E202,
                // with an execute count of 1.
                PropVo shelf = (PropVo)MapDataMgr.instance.getVo("L203");
                EventVo onProp = shelf.listEvents.Single();
                Assert.Equal(EventHapendType.PropClick, onProp.type);
                Assert.Equal(new[] { "5006" }, onProp.arrNeedProps);
                Assert.Equal("E202", onProp.eventIds);
                Assert.Equal(1, onProp.excuteTimes);
                Assert.Equal(new Vector3(-3, 0, 7), shelf.pos);

                EventVo onClick = MapDataMgr.instance.getVo("L205").listEvents.Single();
                Assert.Equal(EventHapendType.NormalClick, onClick.type);
                Assert.Equal(0, onClick.excuteTimes);
                // L204 starts inactive; the event-skip test below sees E202 make it active.
                Assert.False(MapDataMgr.instance.getVo("L204").isActive);
                MonsterVo guard = (MonsterVo)MapDataMgr.instance.getVo("L206");
                Assert.Equal(100, guard.curHp);
                Assert.False(guard.isBattle);
            }
            finally
            {
                // Clearing stops this card's map data from leaking into later tests.
                MapDataMgr.instance.Clear();
            }
        }

        [Fact]
        public void ANightKeepsSpawningUpToFifteenMonstersAlive()
        {
            // Entering with true gives the night whose spawning this test counts.
            AppMap.instance.EnterCard("10001", true);
            try
            {
                // most holds the highest monster count seen over the 750 frames.
                int most = 0;
                for (int frame = 0; frame < 25 * 30; frame++)
                {
                    PlayerLoop.RunFrame();
                    most = Math.Max(most, AppMap.instance.monsterList.Count);
                    // At frame 60 exactly ten monsters are alive. Later spawning raises the count
                    // to fifteen and keeps it there up to the last frame.
                    if (frame == 2 * 30) Assert.Equal(10, AppMap.instance.monsterList.Count);
                }
                Assert.Equal(15, most);
                Assert.Equal(15, AppMap.instance.monsterList.Count);
            }
            finally
            {
                AppMap.instance.ExitCard();
                AppFacde.instance.GetControler<MainUIControler>().ClearData();
                PlayerLoop.RunFrame();
            }
        }

        [Fact]
        public void APaidReviveBringsMeBackUntouchableForThreeSeconds()
        {
            const string billing = "mobi.shoumeng.tkwttgedou.MobilePayUtils";
            AppMap.instance.EnterCard("10007", false);
            // The original billing handler is kept so that the finally block can put it back.
            Action<string, object[]> unpaid = AndroidJavaClass.classes[billing];
            try
            {
                InProcessGame.Frames(30);
                // Standing one unit in front of guard L703 for 150 frames is what kills the player
                // here.
                AppMap.instance.me.pos = AppMap.instance.getDisplay("L703").pos + new Vector3(0, 0, -1);
                InProcessGame.Frames(5 * 30);
                Assert.True(MeVo.instance.isDeath);
                Assert.True(AppFacde.instance.GetControler<ResultUIControler>().enabled);

                // The replacement answers a CallPayMethod call by sending OnPaySuccess to
                // MainCamera with the call's first argument, so the revive purchase succeeds at
                // once. Any other call goes to the original handler.
                AndroidJavaClass.classes[billing] = (method, args) =>
                {
                    if (method == "CallPayMethod") AndroidJavaClass.UnitySendMessage("MainCamera", "OnPaySuccess", (string)args[0]);
                    else unpaid(method, args);
                };
                InProcessGame.Click("ResultUIPanel/AnchorCenterRD/Offset/ReviveDialog/ConfirmButton");
                Assert.False(MeVo.instance.isDeath);
                Assert.True(MeVo.instance.isUnAttack);
                // Ninety frames, the three seconds of the test name, end the untouchable spell.
                InProcessGame.Frames(3 * 30);
                Assert.False(MeVo.instance.isUnAttack);
            }
            finally
            {
                AndroidJavaClass.classes[billing] = unpaid;
                AppMap.instance.ExitCard();
                AppFacde.instance.GetControler<MainUIControler>().ClearData();
                PlayerLoop.RunFrame();
            }
        }
    
        [Fact]
        public void ALongPressOnAPropInTheBarOpensItsDetailPopup()
        {
            Scripts.Com.Game.Module.SelectLevelUI.SelectLevelUIControler.currentSelectedChapter = 1;
            AppMap.instance.EnterCard("10001", false);
            MainUIControler main = AppFacde.instance.GetControler<MainUIControler>();
            // The main view is opened so that the prop bar exists to be pressed.
            main.OpenView();
            try
            {
                InProcessGame.Frames(30);
                main.AddProp("5004");
                // Adding a prop opens its popup. It is closed first, so that only the long press
                // below can reopen it.
                InProcessGame.Click("PropUIPanel/AnchorCenter/Offset/ColseButton");
                Assert.Null(GameObject.Find("UI Root/Camera/PropUIPanel"));

                GameObject rod = InProcessGame.Find("MainUIPanel/AnchorBottomLeft/Offset/PropList/0");
                UICamera.Press(rod);
                // The hold is measured in wall-clock time: frames keep running for 0.6 s between
                // press and release, with a 10 ms sleep before each.
                Stopwatch held = Stopwatch.StartNew();
                while (held.Elapsed.TotalSeconds < 0.6)
                {
                    Thread.Sleep(10);
                    PlayerLoop.RunFrame();
                }
                UICamera.Release(rod, false);
                InProcessGame.Frames(30);
                Assert.Equal("一根长竹竿，可以和铁钩合在一起。", InProcessGame.Text("PropUIPanel/AnchorCenter/Offset/DescribeLabel"));
            }
            finally
            {
                AppMap.instance.ExitCard();
                main.CloseView();
                main.ClearData();
                InProcessGame.Frames(30);
            }
        }

        [Fact]
        public void AGuardWalksToThePathPointWrittenWithADotOnADeviceThatWritesDecimalsWithAComma()
        {
            // Guard L702 appears only after some frames, so the loop below runs frames until it
            // exists before its path is replaced.
            AppMap.instance.EnterCard("10007", false);
            while (AppMap.instance.getDisplay("L702") == null) PlayerLoop.RunFrame();
            ((MonsterVo)AppMap.instance.getDisplay("L702").getVo()).pathInfoList = new[] { "1.5,0,9|0.5" };
            // The thread's culture is saved here, as it would otherwise stay set for later code on
            // this thread.
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
                // Under this culture '.' is the group separator, so a path point read with the
                // current culture would not come out as 1.5.
                comma.NumberFormat.NumberDecimalSeparator = ",";
                comma.NumberFormat.NumberGroupSeparator = ".";
                CultureInfo.CurrentCulture = comma;
                InProcessGame.Frames(6 * 30);
                // Being within 0.2 of x = 1.5 means the guard walked to the point written in the
                // path.
                Assert.Equal(1.5f, AppMap.instance.getDisplay("L702").pos.x, 0.2f);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                AppMap.instance.ExitCard();
                AppFacde.instance.GetControler<MainUIControler>().ClearData();
                PlayerLoop.RunFrame();
            }
        }

        /// <summary>
        /// Builds an Npc display on a new BaseMap, with its model at the given position and angle,
        /// for the movement tests.
        /// </summary>
        private static BaseDisplay Npc(string modelUrl, Vector3 pos, Vector3 angle)
        {
            BaseDisplay display = new BaseDisplay();
            display.map = new BaseMap();
            display.setVo(new BaseDisplayVo { id = "Test", type = DisplayType.Npc, modelUrl = modelUrl, pos = pos, angle = angle });
            return display;
        }

        [Fact]
        public void AChangedModelKeepsTheWeaponAndTheBaseScale()
        {
            BaseDisplay display = new BaseDisplay();
            display.map = new BaseMap();
            // The vo asks for a scale of 2 and a right-hand weapon.
            display.setVo(new BaseDisplayVo { id = "Test", type = DisplayType.Npc, modelUrl = "Models/Hero/Hero", rightWeaponUrl = "Models/Key/Key", scale = new Vector3(2, 2, 2) });
            try
            {
                display.changeModel("Models/Girl/Girl");
                PlayerLoop.RunFrame();
                // The new model keeps a scale of one, and the weapon is reattached to its WeaponR
                // bone.
                Assert.Equal(Vector3.one, display.goModel.transform.localScale);
                Transform hand = display.goModel.transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/WeaponR");
                Assert.True(display.goRightWeapon != null);
                Assert.Same(hand, display.goRightWeapon.transform.parent);
            }
            finally
            {
                display.dispose();
                PlayerLoop.RunFrame();
            }
        }

        [Fact]
        public void AWalkWithoutPathfindingEndsOnItsTargetAndAtTheOrigin()
        {
            BaseDisplay display = Npc("Models/Key/Key", new Vector3(0, 0, 5), Vector3.zero);
            var ends = new List<bool>();
            try
            {
                // The first walk starts now. The second is queued with QueueType.Order, and ends
                // records each callback's flag in order.
                display.getControler().MoveTo(new Vector3(0, 0, 3.97f), 0, 2, (d, normal) => ends.Add(normal));
                display.getControler().MoveTo(Vector3.zero, 0.1f, 2, (d, normal) => ends.Add(normal), QueueType.Order);
                InProcessGame.Frames(4 * 30);
                Assert.Equal(new[] { true, true }, ends);
            }
            finally
            {
                display.dispose();
                PlayerLoop.RunFrame();
            }
        }

        [Fact]
        public void AWalkGivenUpAfterThreeStillSecondsLetsTheNextOneRun()
        {
            BaseDisplay display = Npc("Models/Key/Key", new Vector3(0, 0, 5), Vector3.zero);
            // A speed of 0 keeps the display still, so the first walk can never arrive.
            display.getVo().defaultSpeed = 0;
            var ends = new List<bool>();
            try
            {
                display.getControler().MoveTo(new Vector3(0, 0, 4), 0.1f, 0, (d, normal) => ends.Add(normal));
                display.getControler().MoveTo(new Vector3(0, 0, 4), 0.1f, 2, (d, normal) => ends.Add(normal), QueueType.Order);
                InProcessGame.Frames(4 * 30);
                // The first walk reports false once it is given up, and the queued walk then runs
                // and reports true.
                Assert.Equal(new[] { false, true }, ends);
            }
            finally
            {
                display.dispose();
                PlayerLoop.RunFrame();
            }
        }

        [Fact]
        public void ATurnThatCrossesNorthEnds()
        {
            // Facing 340° and turning to forward at 0° is a 20° turn across north. It must end and
            // call back exactly once within 60 frames.
            BaseDisplay display = Npc("Models/Key/Key", new Vector3(0, 0, 5), new Vector3(0, 340, 0));
            int ends = 0;
            try
            {
                display.getControler().TurnTo(Vector3.forward, 5, d => ends++);
                InProcessGame.Frames(2 * 30);
                Assert.Equal(1, ends);
            }
            finally
            {
                display.dispose();
                PlayerLoop.RunFrame();
            }
        }

        [Fact]
        public void AnEventOrPlotIdWithoutDataIsSkippedAndTheRestStillRun()
        {
            AppMap.instance.EnterCard("10002", false);
            try
            {
                InProcessGame.Frames(30);
                // The leading comma gives an empty first id, which is skipped while E202 still
                // runs and activates L204.
                new EventsMgr().PushEvents(",E202");
                Assert.True(AppMap.instance.getDisplay("L204").getVo().isActive);

                bool ended = false;
                PlotMgr plots = new PlotMgr();
                // The trailing "|" leaves an empty plot id. The plot must still end within 1.5 s
                // of real time and call back.
                plots.Start("5402|", () => ended = true);
                RunFor(1.5);
                Assert.True(ended);
                Assert.False(plots.isGo);
            }
            finally
            {
                AppMap.instance.ExitCard();
                AppFacde.instance.GetControler<MainUIControler>().ClearData();
                RunFor(1);
            }
        }

        [Fact]
        public void TwoGuardsKilledByOneEventWithoutAClosingPlotEndTheLevelOnce()
        {
            Scripts.Com.Game.Module.SelectLevelUI.SelectLevelUIControler.currentSelectedChapter = 1;
            // T701 sets both guards to idle and cuts 100 hp from each of them in a single event.
            BaseDataMgr.instance.EventsData()["T701"] = new StaticEventsVo { id = "T701", action = "L702|idle|1;L703|idle|1", hpCuts = "L702|100;L703|100" };
            // With an empty closePlot, no closing plot plays before the level ends.
            BaseDataMgr.instance.GetCardVo("10007").closePlot = "";
            // Finishing the level advances honour progress, so counts and states are saved here
            // and restored in finally for the honour tests.
            var honours = Honours().ToDictionary(h => h.baseAttributeID, h => (h.completeTimes, h.state));
            AppMap.instance.EnterCard("10007", false);
            MainUIControler main = AppFacde.instance.GetControler<MainUIControler>();
            main.OpenView();
            try
            {
                InProcessGame.Frames(30);
                // Counting the FinishLevel analytics events beforehand means only the new one is
                // measured.
                int finished = Umeng.Analytics.events.Count(e => e.StartsWith("FinishLevel(level id= 10007"));
                new EventsMgr().PushEvents("T701");
                RunFor(3.5);
                // Both guards dying in one event must finish the level exactly once.
                Assert.Equal(finished + 1, Umeng.Analytics.events.Count(e => e.StartsWith("FinishLevel(level id= 10007")));
            }
            finally
            {
                BaseDataMgr.instance.EventsData().Remove("T701");
                BaseDataMgr.instance.GetCardVo("10007").closePlot = "5402";
                // Tuple deconstruction writes the saved count and state back onto each honour.
                foreach (HonourData h in Honours()) (h.completeTimes, h.state) = honours[h.baseAttributeID];
                AppMap.instance.ExitCard();
                // Views are closed only if they are open, since ending the level may already have
                // changed them.
                if (main.baseView != null) main.CloseView();
                main.ClearData();
                if (AppFacde.instance.GetControler<ResultUIControler>().baseView != null) AppFacde.instance.GetControler<ResultUIControler>().CloseView();
                InProcessGame.Frames(30);
            }
        }

        [Fact]
        public void GoldStillFlyingWhenANightIsLeftIsPaidWhenTheLevelScreenGoes()
        {
            Scripts.Com.Game.Module.SelectLevelUI.SelectLevelUIControler.currentSelectedChapter = 1;
            AppMap.instance.EnterCard("10001", true);
            MainUIControler main = AppFacde.instance.GetControler<MainUIControler>();
            main.OpenView();
            InProcessGame.Frames(30);
            int gold = MeVo.instance.gold;
            // Ten gold start flying, and the card is left before the animation can end.
            main.StartGetGoldAniamtion(Vector3.zero, 10);
            AppMap.instance.ExitCard();
            main.CloseView();
            main.ClearData();
            InProcessGame.Frames(30);
            Assert.Null(main.baseView);
            // Closing and clearing the main view must still pay out the 10 gold.
            Assert.Equal(gold + 10, MeVo.instance.gold);
        }

        private static HonourData[] Honours()
        {
            // Returns the live honour array, whose elements the test above writes back into.
            return GameData.GetDataHandle<HonourDataHandle>().baseMessageData.honourDataArray;
        }

        /// <summary>Runs frames in real time, for the game's timers that count real milliseconds.</summary>
        private static void RunFor(double seconds)
        {
            Stopwatch run = Stopwatch.StartNew();
            while (run.Elapsed.TotalSeconds < seconds)
            {
                // Each frame follows a 30 ms sleep, so one second of RunFor runs at most about 33
                // frames.
                Thread.Sleep(30);
                PlayerLoop.RunFrame();
            }
        }
    }
}
