namespace Scripts.Com.Game.Module.Guide
{
	/// <summary>
	/// 引导类型
	/// </summary>
	public enum GuideType{
		/// <summary>
		/// 对话
		/// </summary>
		Dialog = 1,
		/// <summary>
		/// 点击显示
		/// </summary>
		ClickDisplay = 2,
		/// <summary>
		/// 使用道具
		/// </summary>
		UseProp = 3,
		/// <summary>
		/// 开启道具
		/// </summary>
		OpenProp = 4,
		/// <summary>
		/// 合成道具
		/// </summary>
		MixProp = 5,
		/// <summary>
		/// 花费金钱
		/// </summary>
		Cost = 6,
		/// <summary>
		/// 查看道具
		/// </summary>
		LookProp=7
        
	}
}
