namespace UnityBase.Com.Base.Display {
    /// <summary>
    /// 显示对象类型
    /// </summary>
    public enum DisplayType {
        /// <summary>
        /// 自己
        /// </summary>
        Me,
        /// <summary>
        /// 玩家
        /// </summary>
        Player,
        /// <summary>
        /// 怪物
        /// </summary>
        Monster,
        /// <summary>
        /// 道具
        /// </summary>
        Prop,
        /// <summary>
        /// NPC
        /// </summary>
        Npc,
        /// <summary>
        /// 传送门
        /// </summary>
        Teleport,
        /// <summary>
        /// 特效
        /// </summary>
        Effect,
        /// <summary>
        /// Me的别名
        /// </summary>
        ME = Me,
        /// <summary>
        /// Monster的别名
        /// </summary>
        Mons = Monster,
        /// <summary>
        /// Monster的别名
        /// </summary>
        MONSTER = Monster,
        /// <summary>
        /// Prop的别名
        /// </summary>
        PROP = Prop,
        /// <summary>
        /// Npc的别名
        /// </summary>
        NPC = Npc,
        /// <summary>
        /// Effect的别名
        /// </summary>
        Gdye = Effect,
        /// <summary>
        /// Effect的别名
        /// </summary>
        effect = Effect
    }
}
