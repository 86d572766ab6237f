/*
 * Pairs two integers; NumberGame also uses one as the horizontal and vertical spacing between
 * cells.
 */
namespace Scripts.Com.Game.Module.PluzzleUI
{
    /// <summary>
    /// 整数坐标：x为行，y为列
    /// </summary>
    public struct IntVector
    {
        public int x;
        public int y;

        public IntVector(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
