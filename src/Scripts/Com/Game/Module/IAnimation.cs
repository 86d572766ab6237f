/*
 * Declares an animation that the caller must advance by calling Update with the elapsed time, plus
 * a completion callback type that receives the finished animation.
 */
namespace Scripts.Com.Game.Module
{
    /// <summary>
    /// 动画播放完毕的回调
    /// </summary>
    public delegate void AnimationCompleteDelegate(IAnimation animation);

    /// <summary>
    /// 由调用者每帧驱动的动画
    /// </summary>
    public interface IAnimation
    {
        AnimState animState { get; set; }

        void Play();

        void Stop();

        void Update(float deltaTime);
    }
}
