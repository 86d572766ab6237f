namespace UnityBase.Com.Base.Display.Character {
    /// <summary>
    /// 特效对象
    /// </summary>
    public class EffectDisplay : BaseDisplay {
    }
}
