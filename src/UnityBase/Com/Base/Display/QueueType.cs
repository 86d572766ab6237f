namespace UnityBase.Com.Base.Display {
    /// <summary>
    /// 插用类型
    /// </summary>
    public enum QueueType {
        /// <summary>
        /// 顺序插用
        /// </summary>
        Order,
        /// <summary>
        /// 立即插入
        /// </summary>
        Insert,
        /// <summary>
        /// 立即插入并删除后面的
        /// </summary>
        InsertAndDel,
        /// <summary>
        /// 立刻播放
        /// </summary>
        RightNow,
        /// <summary>
        /// RightNow的别名
        /// </summary>
        CHANGE = RightNow,
        /// <summary>
        /// RightNow的别名
        /// </summary>
        LAYER = RightNow
    }
}
