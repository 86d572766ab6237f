/*
 * Holds one step-puzzle map as plain public fields: the grid's rows and columns, an IntVector
 * spacing, and a list of OrderData key steps, each a row, column and name set by its constructor.
 */
using System.Collections.Generic;
using Scripts.Com.Game.Module.PluzzleUI;

namespace Scripts.Com.Game.Module.StepUI
{
    /// <summary>
    /// 步骤小游戏的一张地图：行列、间距与关键步骤
    /// </summary>
    public class StepData
    {
        public int row;
        public int col;
        public IntVector distance;
        public List<OrderData> orderList;
    }

    /// <summary>
    /// 一个关键步骤："(行,列,名称)"
    /// </summary>
    public class OrderData
    {
        public int row;
        public int col;
        public string name;

        public OrderData(int row, int col, string name)
        {
            this.row = row;
            this.col = col;
            this.name = name;
        }
    }
}
