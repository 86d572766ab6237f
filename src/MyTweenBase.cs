/*
 * Animates one Vector3 that the subclass exposes through current. Restart, reached through a
 * subclass's Begin, zeroes factor and re-enables the component. Each Update then adds deltaTime ×
 * speed, shapes the result with the selected curve and interpolates from form to to. Example:
 * speed 2 at 60 fps adds about 0.033 a frame and finishes in roughly 30 frames.
 */
using UnityEngine;

/// <summary>
/// 补间基类：Begin 之后在 1/speed 秒内把数值从 form 过渡到 to，每帧按 Time.deltaTime 推进；
/// 到达 to 时停用自身并回调 tweenComplete 一次
/// </summary>
public abstract class MyTweenBase : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        BounceIn,
        BounceOut,
    }

    public delegate void myTweenPositionComplete(MyTweenBase tween);

    public Method method = Method.Linear;
    public Vector3 form;
    public Vector3 to;
    /// <summary>
    /// 每秒走完的比例，整个过渡用时 1/speed 秒
    /// </summary>
    public float speed = 1f;
    public myTweenPositionComplete tweenComplete;

    private float factor;

    protected abstract Vector3 current { get; set; }

    /// <summary>
    /// 取得或添加补间组件，从 form 重新开始；新添加的组件以当前值为 to
    /// </summary>
    protected static T Restart<T>(GameObject go, float speed, Vector3 form) where T : MyTweenBase
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
            // A newly added tween targets the value it found, so it runs from form back to where
            // the object was; a reused one keeps its earlier to.
            tween.to = tween.current;
        }
        tween.form = form;
        tween.speed = speed;
        tween.factor = 0f;
        tween.enabled = true;
        return tween;
    }

    void Update()
    {
        // A speed of zero or less finishes on the first Update.
        factor = speed > 0f ? Mathf.Clamp01(factor + Time.deltaTime * speed) : 1f;
        if (factor < 1f)
        {
            current = form + (to - form) * Ease(factor);
            return;
        }
        current = to;
        enabled = false;
        if (tweenComplete != null)
        {
            tweenComplete(this);
        }
    }

    private float Ease(float f)
    {
        switch (method)
        {
            case Method.EaseIn:
                return 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
            case Method.EaseOut:
                return Mathf.Sin(0.5f * Mathf.PI * f);
            case Method.BounceIn:
                return Bounce(f);
            case Method.BounceOut:
                return 1f - Bounce(1f - f);
            default:
                return f;
        }
    }

    /// <summary>
    /// 落地回弹：到达终点后弹起三次，弹幅依次减小
    /// </summary>
    private static float Bounce(float f)
    {
        // Each piece is 7.5625·(f−c)² plus an offset. It reaches 1 at f = 1/2.75 ≈ 0.364, dips to
        // 0.75 at f ≈ 0.545, and gives exactly 0.015625 + 0.984375 = 1 at f = 1.
        if (f < 1f / 2.75f)
        {
            return 7.5625f * f * f;
        }
        if (f < 2f / 2.75f)
        {
            f -= 1.5f / 2.75f;
            return 7.5625f * f * f + 0.75f;
        }
        if (f < 2.5f / 2.75f)
        {
            f -= 2.25f / 2.75f;
            return 7.5625f * f * f + 0.9375f;
        }
        f -= 2.625f / 2.75f;
        return 7.5625f * f * f + 0.984375f;
    }
}
