using UnityEngine;

/// <summary>
/// localScale 补间
/// </summary>
public class MyTweenScale : MyTweenBase
{
    protected override Vector3 current
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    /// <summary>
    /// 从 form 开始以 speed 的速度补间到 to（调用者随后可改写 form、to）
    /// </summary>
    public static MyTweenScale Begin(GameObject go, float speed, Vector3 form)
    {
        return Restart<MyTweenScale>(go, speed, form);
    }
}
