using UnityEngine;

/// <summary>
/// localPosition 补间
/// </summary>
public class MyTweenPosition : MyTweenBase
{
    protected override Vector3 current
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    /// <summary>
    /// 从 form 开始以 speed 的速度补间到 to（调用者随后可改写 form、to）
    /// </summary>
    public static MyTweenPosition Begin(GameObject go, float speed, Vector3 form)
    {
        return Restart<MyTweenPosition>(go, speed, form);
    }
}
