/*
 * Holds the game's shared UI text and tuning numbers as public static fields of one class, with no
 * methods. It covers labels, dialog titles and error messages, three-tier purchase tables for
 * gold, diamonds and power, starting resource values, and per-screen tip arrays. Other code reads
 * these fields directly by name.
 */
using UnityEngine;

namespace Scripts.Com.Game.Consts
{
		/// <summary>
		/// The fields are static but neither const nor readonly, so any code can reassign them at
		/// run time, and every later reader sees the new value.
		/// </summary>
		public static class UIConst
		{
				public static string help = "玩家指引";
				public static string Publisher = "制作人员";
				public static string ConnectUS = "联系我们";
				public static string starType1 = "通关";
				public static string starType2 = "解题";
				public static string starType3 = "寻找";
				public static string exitGame = "退出游戏？";
				public static string onSuccess = "Success!";
				public static string Click = "单击";
				public static string DoubleClick = "双击";
				public static string Drag = "拖拽";
				public static string LongPress = "长按";
				public static string Confirm = "确定";
				public static string Cancle = "取消";
				public static string goldError = "金币不足！";
				public static string diamondError = "钻石不足！";

				public static string powerError = "体力不足！";

				public static string tipsTitle = "提   示";
				public static string HelpTitle = "攻   略";
				public static string GotTips = "该奖励已领取";
				/// <summary>
				/// The long runs of spaces here and in the other prompts are part of the stored
				/// value, so editing them changes the text's layout.
				/// </summary>
				public static string UnLcokNeed = "花费            可以购买游戏提示轻轻松松过关";
				public static string CostDaimondUnLockChapter = "是否花费                      或者邀请";
				/// <summary>
				/// The bracketed prefix is stored as part of the string along with the text that
				/// follows it.
				/// </summary>
				public static string FBFriendUnLock = "[524110]位好友解锁关卡";
				public static string FBShare = "分  享";
				public static string FBSharePicture = "分享图片";
				public static string FBInvite = "邀请好友";
				public static string Invite = "邀请";
				public static string Facebook = "FaceBook";
		
				public static string HonourTitle = "荣 誉";
				public static string SettingTitle = "设 置";
				public static string BuyDiamondTitle = "购 买 钻 石";
				public static string BuyGoldTitle = "购 买 金 币";
				public static string BuyPowerTitle = "购 买 体 力";

				public static string WeaponTitle = "武   器";
				public static string buy = "购买";
				public static string LevelUp = "升级";
				public static string Damage = "伤害";
				public static string useTime = "子弹数";
				public static string describe = "介绍";
				public static string BuySuccess = "购买成功！";
				public static string Gold = "金币";
				public static string Diamond = "钻石";
				public static string Power = "体力";
				public static string NightSuccessTips = "恭喜获得";
				public static string buyEquipTips = "是否花费          购买武器";
				public static string nightTips = "在有限时间内,尽可能多的杀死僵死。每杀死一个僵死都会得到相应的金币奖励！";
				public static string EquipTips = "Tips：该武器只能用于战斗关卡！";
				public static string FightLevelOpenTips = "战斗关卡开启！";
				public static string Tips = "Tips:";
				public static string MaxKillNum = "最大击杀数：";
				public static string CurrentKillNum = "当前击杀数：";
				public static string HideLevel = "隐藏关卡";
				public static string level = "关";
				public static string At = "第";

				public static string ReviveText = "复活";
				public static string ReviveTips = "是否花费          复活？";


				/// <summary>
				/// These three arrays have three entries each, so reading them at the same index
				/// pairs, for example, a cost of 5 with 55 gold and the second billing ID; adding a
				/// tier means extending all three.
				/// </summary>
				public static int[] buyGoldCostArray = {1, 5, 10};
				public static int[] buyGoldNumArray = {10, 55, 115};
				public static string[] BillingIDArray = {"BID00000111", "BID00000112", "BID00000113"};

				/// <summary>
				/// Diamonds and power use the same three costs, but power gives 1, 6 or 13 rather
				/// than 10, 55 or 115.
				/// </summary>
				public static int[] buyDiamondCostArray = {1, 5, 10};
				public static int[] buyDiamondNum = {10, 55, 115};

				public static int[] buyPowerCostArray = {1, 5, 10};
				public static int[] buyPowerNum = {1, 6, 13};

				public static int primeGold = 0;
				public static int primeDiamond = 0;
				/// <summary>
				/// The starting power of 5 equals maxPower, so power begins at its cap.
				/// </summary>
				public static int primePrower = 5;
				public static int maxPower = 5;
				public static int powerRecoverInterval = 1800;


				/// <summary>
				/// These two arrays are empty, so reading index 0 throws, while the arrays built
				/// from string.Empty hold one empty entry and index 0 returns "".
				/// </summary>
				public static string[] InputPWUIControler0 = {};
				public static string[] InputPWUIControler1 = {};
				public static string[] PluzzleUIControler0 = { "拖动滑块完成拼图！" };
				public static string[] PluzzleUIControler1 = { "点击旋转滑块完成拼图！" };
				public static string[] NumberGameUIControler = { string.Empty };
				public static string[] SudokuUIControler = { string.Empty };
				public static string[] WaterDropUIControler = { "滑动小猫 吃完场上的❤" };
				public static string[] TurnOverUIControler = { string.Empty };

				public static string[] StepUIControler = { string.Empty };
				//通用的提示信息
				public static string[] TipsArray = {"三星通过关卡可以获得一块武器碎片！", "长按道具信息栏道具可以查看详细信息。", "可以分解的道具可以双击进行分解。", "将一个道具滑动到另外一个道具可以进行合成。", "解开书本的谜题可以获得一颗星星！", "仔细找找，有颗星星可以在场景里面找到！", "注意僵尸的血量，必须合理使用武器杀死僵尸！", "滑动屏幕可以调整视角。", "记得绕开僵尸，不然会遭受到僵尸的攻击！", "注意场景中的颜色、数字、图案等线索！", "杀死所有的僵尸就可通过关卡。", "收集武器碎片可以合成武器并在战斗模式中使用！", "完美通关大关卡可以获得意外惊喜。"};
		}
}
