/*
 * Shows the rules text for a mini-game by reading a public static string array on UIConst through
 * reflection and joining its lines with newlines. The more specific field name is tried first, and
 * the panel opens only when some text was found. Its back-key handler, at priority 4, simply
 * closes it.
 */
using System.Reflection;
using UnityEngine;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.Module.TurnOverUI;

namespace Scripts.Com.Game.Module.MiniGameTipsUI
{
    /// <summary>
    /// 小游戏玩法提示：文字取自UIConst中以控制器名加类型（或控制器名）命名的数组，没有文字则不显示；返回键先关闭提示
    /// </summary>
    public class MiniGameTipsUIControler : BaseControler<MiniGameTipsUIView>
    {
        private const string URL = "UIPrefabs/MiniGameTipsUI/MiniGameTipsUIPanel";

        protected override void LoadView()
        {
            LoadUrl(URL);
            PriorityCalculater.instance.AddPriorityData(4, CloseCallBack, this);
        }

        private void CloseCallBack(object ob)
        {
            CloseView();
        }

        public void OpenView(ViewData viewData)
        {
            // For viewName "Puzzle" and type 2, the field "Puzzle2" is tried first, then "Puzzle".
            string text = GetTips(viewData.viewName + viewData.type) ?? GetTips(viewData.viewName);
            // An array with no lines joins to an empty string, which also keeps the panel closed.
            if (string.IsNullOrEmpty(text)) return;
            OpenView();
            baseView.SetText(text);
        }

        private static string GetTips(string name)
        {
            FieldInfo field = typeof(UIConst).GetField(name, BindingFlags.Public | BindingFlags.Static);
            // A field of another type gives null through the as cast and is treated like a missing
            // field.
            string[] lines = field == null ? null : field.GetValue(null) as string[];
            return lines == null ? null : string.Join("\n", lines);
        }
    }
}
