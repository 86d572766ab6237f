namespace UnityBase.Com.Base.Display.Controler {
    /// <summary>
    /// 自己控制器
    /// </summary>
    public class MeControler : PlayerControler {
    }
}
