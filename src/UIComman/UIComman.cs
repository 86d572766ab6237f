/*
 * Defines a shared no-argument delegate and a static helper that destroys every child of a
 * Transform or GameObject, either immediately or at the end of the frame.
 */
using UnityEngine;

namespace UIComman
{
    /// <summary>
    /// 无参回调
    /// </summary>
    public delegate void VoidDelegate();

    /// <summary>
    /// 界面通用方法
    /// </summary>
    public static class UIComman
    {
        /// <summary>
        /// 清除parent下的所有子对象，immediate为true时立即销毁，不等到帧末
        /// </summary>
        public static void Clear(Transform parent, bool immediate)
        {
            // Walking from the last child down keeps the remaining indices valid, since
            // DestroyImmediate removes a child from the list at once.
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                GameObject child = parent.GetChild(i).gameObject;
                if (immediate) Object.DestroyImmediate(child);
                else Object.Destroy(child);
            }
        }

        public static void Clear(GameObject parent, bool immediate)
        {
            Clear(parent.transform, immediate);
        }
    }
}
