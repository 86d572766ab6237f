/*
 * Adds isEmpty as an extension method, so it can be called on a null string reference without
 * throwing.
 */
namespace Scripts.Com.Game.Utils
{
    public static class StringUtils
    {
        /// <summary>
        /// 字符串为null或空
        /// </summary>
        public static bool isEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }
    }
}
