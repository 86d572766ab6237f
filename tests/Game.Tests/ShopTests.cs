/*
 * Tests of buying with diamonds, where the money field counts diamonds. The Player run starts from
 * a save with 15 diamonds, no gold and 5 power. Its billing answer is unpaid, so the diamond
 * purchase fails. A power purchase and gold purchases then spend the diamonds down to 0, until a
 * dialog reports too few diamonds. PaymentTests runs in the booted game: it makes billing answer
 * with success, then checks the diamonds, their label, the saved MeData and the last analytics
 * event. It also checks the session reports sent on start, pause, resume and quit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BinarySaveTools;
using SaveDataTools;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Vo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("save")]
    public class ShopTests
    {
        private const string TopBar = "UI Root/Camera/CommanUIPanel/AnchorTopLeft/Offset/Buttons/";
        private const string Resources = "CommanUIPanel/AnchorTopLeft/Offset/Buttons/";

        [Fact]
        public void DiamondsAreOnlyBoughtThroughBillingWhichIsUnpaidAndBuyPowerAndGoldUntilTheyRunOut()
        {
            // The last check time is now, so no power grows back during the run and the power
            // count only moves by the purchase.
            string data = SaveFolder.With(SaveFolder.Me(15, 0, 5, TimeSpan.Zero));
            PlayerRun run = PlayerRun.Run(data, "wait 1",
                "click " + TopBar + "Diamond/Button", "wait 1", "show UI Root/Camera/DiamondUIPanel",
                "click UI Root/Camera/DiamondUIPanel/AnchorCenter/Offset/BuyList/1/Button", "wait 0.5",
                "click " + TopBar + "Power/Button", "wait 1",
                "click UI Root/Camera/PowerUIPanel/AnchorCenter/Offset/BuyList/1/Button", "show UI Root/Camera/PowerUIPanel/AnchorCenter/Offset/Hud",
                "click " + TopBar + "Gold/Button", "wait 1",
                "click UI Root/Camera/GoldUIPanel/AnchorCenter/Offset/BuyList/2/Button",
                "click UI Root/Camera/GoldUIPanel/AnchorCenter/Offset/BuyList/0/Button", "show");
            // All three show outputs are joined into one list; the final plain `show` prints the
            // whole tree, so the top bar labels and the dialog are in it.
            var shown = run.Shown();
            Assert.Contains("DiamondUIPanel/AnchorCenter/Offset/Label \"购 买 钻 石\"", shown);
            // Rows 0 to 2 in order give 10, 55 and 115 diamonds; Split(' ').Last() keeps just the
            // quoted annotation.
            Assert.Equal(new[] { "\"10\"", "\"55\"", "\"115\"" }, shown.Where(l => l.StartsWith("DiamondUIPanel/AnchorCenter/Offset/BuyList/") && l.Contains("/Got ")).Select(l => l.Split(' ').Last()));
            Assert.Equal(new[] { "\"1\"", "\"5\"", "\"10\"" }, shown.Where(l => l.StartsWith("DiamondUIPanel/AnchorCenter/Offset/BuyList/") && l.Contains("/CostLabel ")).Select(l => l.Split(' ').Last()));
            // The unpaid billing answer is logged, and the diamonds stay at 15.
            Assert.Contains("OnPayFailed!", run.Log);
            Assert.Contains("Hud/HUDText Entry \"购买成功！ 体力 + 6\"", shown);
            // Power went from 5 to 11, matching the +6 shown in the HUD.
            Assert.Contains(Resources + "Power/Label \"11\"", shown);
            Assert.Contains(Resources + "Gold/Label \"115\"", shown);
            // The 15 diamonds were spent down to 0, and the last click found too few, which the
            // dialog below reports.
            Assert.Contains(Resources + "Diamond/Label \"0\"", shown);
            Assert.Contains("SystemDialogUIPanel/AnchorCenter/Offset/TextDialog/DescribeLabel \"钻石不足！\"", shown);
        }
    }

    /// <summary>The paid billing answer and the analytics reports, in the game booted in this process.</summary>
    [Collection("game")]
    public class PaymentTests
    {
        /// <summary>
        /// Key of the billing class in the AndroidJavaClass table, where each call is handed to a
        /// delegate.
        /// </summary>
        private const string Billing = "mobi.shoumeng.tkwttgedou.MobilePayUtils";

        [Fact]
        public void APaidDiamondPurchaseAddsTheRowsDiamondsSavesAndReportsThePay()
        {
            InProcessGame.Boot();
            // Kept so that it can be put back, and so that calls other than the payment still
            // reach it.
            Action<string, object[]> unpaid = AndroidJavaClass.classes[Billing];
            // The replacement answers CallPayMethod at once by sending OnPaySuccess to MainCamera
            // with the call's first argument.
            AndroidJavaClass.classes[Billing] = (method, args) =>
            {
                if (method == "CallPayMethod") AndroidJavaClass.UnitySendMessage("MainCamera", "OnPaySuccess", (string)args[0]);
                else unpaid(method, args);
            };
            // The table is shared by the booted game, so the unpaid handler is restored even if a
            // click throws.
            try
            {
                // 3 diamonds plus row 2's 115 gives the 118 checked below.
                MeVo.instance.money = 3;
                InProcessGame.Click("CommanUIPanel/AnchorTopLeft/Offset/Buttons/Diamond/Button");
                InProcessGame.Click("DiamondUIPanel/AnchorCenter/Offset/BuyList/2/Button");
            }
            finally
            {
                AndroidJavaClass.classes[Billing] = unpaid;
            }
            Assert.Equal(118, MeVo.instance.money);
            Assert.Equal("118", InProcessGame.Text("CommanUIPanel/AnchorTopLeft/Offset/Buttons/Diamond/Label"));
            // Reads the MeData file from disk with the game's save controller, to show the
            // purchase was saved and not only held in memory.
            MeData saved = (MeData)SaveDataControler.instance.DeSerialize(new MeData(), GameData.GetDataHandle<MeVoDataHandle>().dataPath, 1);
            Assert.Equal(118, saved.money);
            Assert.Equal("Pay(10, 5, 115)", Umeng.Analytics.events.Last());
        }

        [Fact]
        public void TheSessionIsReportedFromStartToQuit()
        {
            InProcessGame.Boot();
            // Booting has already reported one resume.
            Assert.Contains("onResume(, )", Umeng.Analytics.events);
            GameObject umeng = GameObject.Find("UmengManager");
            // SendMessage calls the UmengManager's pause and quit callbacks directly, as the
            // engine would.
            umeng.SendMessage("OnApplicationPause", true);
            Assert.Equal("onPause()", Umeng.Analytics.events.Last());
            umeng.SendMessage("OnApplicationPause", false);
            Assert.Equal("onResume(, )", Umeng.Analytics.events.Last());
            umeng.SendMessage("OnApplicationQuit");
            Assert.Equal("onKillProcess()", Umeng.Analytics.events.Last());
        }

        [Fact]
        public void EachPauseCallbackReportsTheStateItGivesFromTheNotPausedCallAtStartup()
        {
            InProcessGame.Boot();
            GameObject umeng = GameObject.Find("UmengManager");
            umeng.SendMessage("OnApplicationPause", false);
            Assert.Equal("onResume(, )", Umeng.Analytics.events.Last());
            // After two pauses in a row, the last report is still onPause, so the report follows
            // the argument instead of alternating.
            umeng.SendMessage("OnApplicationPause", true);
            umeng.SendMessage("OnApplicationPause", true);
            Assert.Equal("onPause()", Umeng.Analytics.events.Last());
        }
    }
}
