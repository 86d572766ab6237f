namespace UnityBase.Com.Base.Display.Item {
    /// <summary>
    /// 移动结束回调
    /// </summary>
    public delegate void MoveEndCallback(BaseDisplay myDisplay, bool isNormal);
    /// <summary>
    /// 播放结束回调
    /// </summary>
    public delegate void PlayEndCallback(BaseDisplay display, bool isNormal);
    /// <summary>
    /// 切换结束回调
    /// </summary>
    public delegate void TurnEndCallback(BaseDisplay display);
}
