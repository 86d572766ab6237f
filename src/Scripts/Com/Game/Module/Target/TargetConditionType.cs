namespace Scripts.Com.Game.Module.Target
{
	/// <summary>
	/// 目标触发类型
	/// </summary>
	public enum TargetConditionType{
		/// <summary>
		/// 完成
		/// </summary>
		Pass = 1,
		/// <summary>
		/// 完成次数
		/// </summary>
		PassNum = 2,
		/// <summary>
		/// 完美完成次数
		/// </summary>
		PerfectPassNum = 3,
		/// <summary>
		/// 拥有的星数
		/// </summary>
		StarNum = 4,
		/// <summary>
		/// 获得的拼图
		/// </summary>
		Puzzle = 5,
		/// <summary>
		/// 获得拼图数量
		/// </summary>
		PuzzleNum =6 ,
		/// <summary>
		/// 显示提示
		/// </summary>
		Tips = 7,
		/// <summary>
		/// 使用道具
		/// </summary>
		PropUse = 8,
		/// <summary>
		/// 开启道具 
		/// </summary>
		PropOpen = 9,
		/// <summary>
		/// 合成道具
		/// </summary>
		PropMix = 10,
		/// <summary>
		/// 花费的铜钱
		/// </summary>
		CostMoney = 11,
		/// <summary>
		/// 花费的金币
		/// </summary>
		CostGold =12

		
	}
}
