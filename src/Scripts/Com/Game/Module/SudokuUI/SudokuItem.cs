/*
 * Drives one sudoku cell's label, writing its digit and coloring it by whether the cell is a fixed
 * clue (isStatic) and whether it is highlighted as a matching digit.
 */
using UnityEngine;

namespace Scripts.Com.Game.Module.SudokuUI
{
    public class SudokuItem : UIParent
    {
        public static Color staticColor = new Color(12f / 255f, 199f / 255f, 225f / 255f);
        public static Color staticColorSame = new Color(255f / 255f, 8f / 255f, 228f / 255f);
        UILabel Label;
        public bool isStatic = false;

        public SudokuItem(Transform parent)
            : base(parent)
        {
            Label = parent.FindChild("Label").GetComponent<UILabel>();
        }

        public void SetNum(int num)
        {
            // Zero means an empty cell, so the label is cleared instead of showing 0.
            if (num != 0)
                Label.text = num.ToString();
            else
                Label.text = string.Empty;
            if (isStatic)
                Label.color = staticColor;
            else
                Label.color = Color.white;
        }

        public void SetSame(int num)
        {
            // Unlike SetNum, zero is not blanked here, so 0 prints as "0".
            Label.text = num.ToString();
            if (isStatic)
                Label.color = staticColorSame;
            else
                Label.color = Color.red;
        }
    }
}
