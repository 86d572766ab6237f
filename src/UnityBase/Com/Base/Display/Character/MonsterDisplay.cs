namespace UnityBase.Com.Base.Display.Character {
    /// <summary>
    /// 怪物对象
    /// </summary>
    public class MonsterDisplay : BaseDisplay {
    }
}
