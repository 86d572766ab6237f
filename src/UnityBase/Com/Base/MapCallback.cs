namespace UnityBase.Com.Base {
    /// <summary>
    /// 创建地图回调
    /// </summary>
    public delegate void MapCallback(string mapName);
    /// <summary>
    /// 地图进度回调
    /// </summary>
    public delegate void MapProgressCallback(string mapName, float progress);
}
