namespace Scripts.Com.Game.Module
{
    /// <summary>
    /// 动画状态：eReady 未播放，Playing 播放中，Stop 被停止，Completed(eEnd) 播放到最后一帧，Disposed 目标已不在
    /// </summary>
    public enum AnimState
    {
        eReady,
        Playing,
        Stop,
        Completed,
        Disposed,
        eEnd = Completed,
    }
}
