/*
 * Forwards both Clear overloads unchanged to the global UIComman.UIComman class; the VoidDelegate
 * declared here is a separate type from the global one.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module
{
    /// <summary>
    /// 模块内对界面通用方法的称呼，转到全局的UIComman
    /// </summary>
    public static class UIComman
    {
        public delegate void VoidDelegate();

        public static void Clear(Transform parent, bool immediate)
        {
            global::UIComman.UIComman.Clear(parent, immediate);
        }

        public static void Clear(GameObject parent, bool immediate)
        {
            global::UIComman.UIComman.Clear(parent, immediate);
        }
    }
}
