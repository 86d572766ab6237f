/*
 * Holds one shared instance per type argument, built with its parameterless constructor.
 */
namespace Scripts.Com.Game.Module
{
    /// <summary>
    /// 单例模板。
    /// </summary>
    public class Instance<Template> where Template : new()
    {
        public static Template instance = new Template();
    }
}
