namespace Scripts.Com.Game.Module.WaterDropUI
{
	/// <summary>
	/// 移动状态
	/// </summary>
    public enum MoveState
    {
        /// <summary>
        /// 向上移动
        /// </summary>
        Up = 0,
        /// <summary>
        /// 向下移动
        /// </summary>
        Down = 2,
        /// <summary>
        /// 向左移动
        /// </summary>
        Left = 1,
        /// <summary>
        /// 向右移动
        /// </summary>
        Right = 3,
        /// <summary>
        /// 没有移动
        /// </summary>
        None = 4
    }
}
