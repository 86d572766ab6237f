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
        ME = Me, Mons = Monster, MONSTER = Monster, PROP = Prop, NPC = Npc, Gdye = Effect, effect = Effect
    }
}
