/*
 * Exercises the pack screen, where weapons are levelled up, bought, equipped and unlocked from
 * pieces. PackTests replays a scripted run over a prepared save folder, checks the printed UI
 * lines, then replays from the same save to check that the changes were kept. PackRuleTests drives
 * a game booted in this process: it sets MeVo currencies directly, clicks through InProcessGame,
 * then reads PackProxy state and the saved equip data. The game state carries over between tests,
 * so each test arranges the currencies it needs.
 */
using System;
using System.IO;
using System.Linq;
using BinarySaveTools;
using SaveDataTools;
using Scripts.Com.Game;
using Scripts.Com.Game.IO.DataSave;
using Scripts.Com.Game.Module.PackUI;
using Scripts.Com.Game.Vo;
using Xunit;

namespace Game.Tests
{
    [Collection("save")]
    public class PackTests
    {
        /// <summary>
        /// Equip is a whole script step with its "click" verb. Item and Dialog are path prefixes
        /// under UI Root. Shown drops "UI Root/Camera/" because printed lines start at the panel
        /// name.
        /// </summary>
        private const string Equip = "click UI Root/Camera/CommanUIPanel/AnchorTopRight/Offset/Buttons/Equip";
        private const string Item = "UI Root/Camera/PackUIPanel/AnchorCenter/Offset/MyDragPanel/EquipList/";
        private const string Dialog = "UI Root/Camera/SystemDialogUIPanel/AnchorCenter/Offset/";
        private const string Shown = "PackUIPanel/AnchorCenter/Offset/MyDragPanel/EquipList/";

        [Fact]
        public void WeaponsAreLevelledUpBoughtAfterConfirmingEquippedAndUnlockedByPiecesAndStaySaved()
        {
            // 0 stick (owned, level up 50 gold), 1 hammer (10 diamonds), 2 bow (200 gold), 3 fire sword (pieces p1-p3)
            string data = SaveFolder.With(SaveFolder.Me(10, 60, 5, TimeSpan.Zero), SaveFolder.Pieces("p1", "p2", "p3"));
            // The run ends with 10 gold and 0 diamonds, as asserted below. That matches 60 gold
            // minus 50 for the stick's level up, and 10 diamonds minus 10 for the hammer once its
            // dialog is confirmed. The bow then costs 200 gold against the 10 left, so it is
            // refused. A bare "show" prints the whole UI.
            PlayerRun run = PlayerRun.Run(data, "wait 1", Equip, "wait 1",
                "click " + Item + "0/Button",
                "click " + Item + "1/Button", "show UI Root/Camera/SystemDialogUIPanel", "click " + Dialog + "EquipTipsDialog/ConfirmButton",
                "click " + Item + "1/Equip",
                "click " + Item + "2/Button", "show");
            var shown = run.Shown();
            Assert.Contains("SystemDialogUIPanel/AnchorCenter/Offset/EquipTipsDialog/Cost/NumLabel \"10\"", shown);
            Assert.Contains("SystemDialogUIPanel/AnchorCenter/Offset/EquipTipsDialog/Cost/Icon [ResultSmallDiamond]", shown);
            // The bow click with only 10 gold left shows this not-enough-gold text.
            Assert.Contains("SystemDialogUIPanel/AnchorCenter/Offset/TextDialog/DescribeLabel \"金币不足！\"", shown);
            Assert.Contains("CommanUIPanel/AnchorTopLeft/Offset/Buttons/Diamond/Label \"0\"", shown);
            Assert.Contains("CommanUIPanel/AnchorTopLeft/Offset/Buttons/Gold/Label \"10\"", shown);
            AssertPack(shown);

            // Starts again from the same save and only opens the pack, so the same assertions can
            // pass only if the first run's changes were saved.
            PlayerRun again = PlayerRun.Run(data, "wait 1", Equip, "wait 1", "show UI Root/Camera/PackUIPanel");
            AssertPack(again.Shown());
        }

        /// <summary>
        /// After the first run, the stick is at Lv.2 and its next level is priced at 5 diamonds.
        /// The hammer is equipped and owned, so it has no buy button. The bow is still for sale.
        /// The sword, opened by its three pieces, shows neither a buy button nor a piece collector.
        /// </summary>
        private static void AssertPack(System.Collections.Generic.List<string> shown)
        {
            Assert.Contains(Shown + "0/AttributeDescribe/Level \"Lv.2\"", shown);
            Assert.Contains(Shown + "0/Button/LevelUpButton/PauNum \"5\"", shown);
            Assert.Contains(Shown + "0/Button/LevelUpButton/PayIcon [ResultSmallDiamond]", shown);
            Assert.Contains(Shown + "1/SelectSprite [EquipSelected]", shown);
            // The stick's SelectSprite line is only required to exist; its sprite name is not
            // checked.
            Assert.Contains(Shown + "0/SelectSprite", shown);
            Assert.DoesNotContain(Shown + "1/Button/BuyButton [BuyButton]", shown);
            Assert.Contains(Shown + "2/Button/BuyButton [BuyButton]", shown);
            Assert.DoesNotContain(Shown + "3/Button/BuyButton [BuyButton]", shown);
            Assert.DoesNotContain(Shown + "3/PieceCollect", shown);
        }
    }

    /// <summary>The price and piece rules, played in the game booted in this process (fresh saves: the stick owned at level 1).</summary>
    [Collection("game")]
    public class PackRuleTests
    {
        private const string Item = "PackUIPanel/AnchorCenter/Offset/MyDragPanel/EquipList/";
        private const string Dialog = "SystemDialogUIPanel/AnchorCenter/Offset/";

        /// <summary>
        /// Read through the controller on each use, so it always returns the live proxy of the
        /// booted game.
        /// </summary>
        private static PackProxy Pack { get { return AppFacde.instance.GetControler<PackUIControler>().packProxy; } }

        private static void OpenPack()
        {
            InProcessGame.Boot();
            // The pack panel may still be open from an earlier test, so Equip is clicked only when
            // it is missing.
            if (UnityEngine.GameObject.Find("UI Root/Camera/PackUIPanel") == null) InProcessGame.Click("CommanUIPanel/AnchorTopRight/Offset/Buttons/Equip");
        }

        /// <summary>The error dialog's text, closed by its button.</summary>
        private static string Refused()
        {
            string text = InProcessGame.Text(Dialog + "TextDialog/DescribeLabel");
            InProcessGame.Click(Dialog + "TextDialog/ConfirmButton");
            return text;
        }

        [Fact]
        public void EachLevelCostsItsRowsPriceInItsCurrencyAndABuyIsPaidOnlyOnConfirm()
        {
            OpenPack();
            // With 49 gold, the stick's 50-gold level is refused. At 50 gold it rises to 1002,
            // leaving 0 gold and logging the analytics event. The next level costs 5 diamonds: 4
            // is refused, and 5 reaches 1003 at level 3. The button then disappears because no
            // further level exists.
            EquipData stick = Pack.equipDataList[0], hammer = Pack.equipDataList[1], bow = Pack.equipDataList[2];
            MeVo.instance.money = 4;
            MeVo.instance.gold = 49;
            InProcessGame.Click(Item + "0/Button");
            Assert.Equal("金币不足！", Refused());
            MeVo.instance.gold = 50;
            InProcessGame.Click(Item + "0/Button");
            Assert.Equal("1002", stick.baseAttributeID);
            Assert.Equal(0, MeVo.instance.gold);
            Assert.Equal("Buy(升级武器 EquipId=1002, 1, 50)", Umeng.Analytics.events.Last());
            InProcessGame.Click(Item + "0/Button");
            Assert.Equal("钻石不足！", Refused());
            MeVo.instance.money = 5;
            InProcessGame.Click(Item + "0/Button");
            Assert.Equal("1003", stick.baseAttributeID);
            Assert.Equal(3, stick.level);
            Assert.Equal(0, MeVo.instance.money);
            Assert.Null(UnityEngine.GameObject.Find("UI Root/Camera/" + Item + "0/Button"));

            // At 0 gold the bow is refused. The hammer first shows a confirm dialog with its price
            // of 10, and only confirming checks the diamonds.
            InProcessGame.Click(Item + "2/Button");
            Assert.Equal("金币不足！", Refused());
            InProcessGame.Click(Item + "1/Button");
            Assert.Equal("10", InProcessGame.Text(Dialog + "EquipTipsDialog/Cost/NumLabel"));
            InProcessGame.Click(Dialog + "EquipTipsDialog/ConfirmButton");
            Assert.Equal("钻石不足！", Refused());
            // Cancelling with enough diamonds buys nothing, keeps all 10 diamonds and leaves the
            // stick selected.
            MeVo.instance.money = 10;
            InProcessGame.Click(Item + "1/Button");
            InProcessGame.Click(Dialog + "EquipTipsDialog/CancleButton");
            Assert.False(hammer.isOpen || bow.isOpen);
            Assert.Equal(10, MeVo.instance.money);
            Assert.Equal(0, Pack.selectIndex);
        }

        [Fact]
        public void AllOfAWeaponsPiecesUnlockItFreeAndAreUsedUp()
        {
            OpenPack();
            EquipData sword = Pack.equipDataList[3];
            // A duplicate piece raises the collected count only once.
            Pack.AddPiece("p1");
            Pack.AddPiece("p1");
            Assert.Equal(1, sword.GotPieceNum);
            Assert.False(sword.isOpen);
            // A collected slot shows "Piece"; an empty slot shows "StarBW".
            Assert.Equal("Piece", InProcessGame.Find(Item + "3/PieceCollect/PieceStar0/piece0").GetComponent<UISprite>().spriteName);
            Assert.Equal("StarBW", InProcessGame.Find(Item + "3/PieceCollect/PieceStar1/piece0").GetComponent<UISprite>().spriteName);

            // Pieces may arrive in any order. Unlocking uses one of each and leaves the duplicate
            // p1.
            Pack.AddPiece("p3");
            Pack.AddPiece("p2");
            Assert.True(sword.isOpen);
            Assert.Equal(new[] { "p1" }, Pack.pieceIdList);
            Assert.Equal(0, Pack.selectIndex);
            Assert.Null(UnityEngine.GameObject.Find("UI Root/Camera/" + Item + "3/PieceCollect"));
            EquipDataHandle handle = GameData.GetDataHandle<EquipDataHandle>();
            // Reads slot 1 of the equip save file to confirm that the unlock and the leftover
            // piece were written.
            EquipMessageData saved = (EquipMessageData)SaveDataControler.instance.DeSerialize(new EquipMessageData(), handle.dataPath, 1);
            Assert.True(saved.equipDataList[3].isOpen);
            Assert.Equal(new[] { "p1" }, saved.pieceIdList);
        }
    }
}
