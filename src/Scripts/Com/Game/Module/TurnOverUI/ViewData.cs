/*
 * Splits the view's view string once, at construction, into a name and a type, and copies the map
 * index, so callers read plain fields.
 */
using Com.Game.StaticVo;

namespace Scripts.Com.Game.Module.TurnOverUI
{
    /// <summary>
    /// 小游戏界面数据：view为"控制器类名|类型"
    /// </summary>
    public class ViewData
    {
        public StaticViewVo staticViewVo;
        public string viewName;
        public int type;
        public int mapIndex;

        public ViewData(StaticViewVo staticViewVo)
        {
            this.staticViewVo = staticViewVo;
            // A null view reads as empty and gives an empty viewName; "A|2" gives viewName A and
            // type 2, while "A" alone keeps staticViewVo.type.
            string[] parts = (staticViewVo.view ?? string.Empty).Split('|');
            viewName = parts[0];
            type = parts.Length > 1 ? int.Parse(parts[1]) : staticViewVo.type;
            mapIndex = staticViewVo.mapIndex;
        }
    }
}
