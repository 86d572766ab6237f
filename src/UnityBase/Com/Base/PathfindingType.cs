namespace UnityBase.Com.Base {
    /// <summary>
    /// 寻路类型
    /// </summary>
    public enum PathfindingType {
        /// <summary>
        /// A星寻路组件
        /// </summary>
        Astar,
        /// <summary>
        /// NavMesh寻路组件
        /// </summary>
        NavMesh
    }
}
