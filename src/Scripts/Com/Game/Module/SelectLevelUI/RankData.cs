/*
 * Records a rank for one chapter and level.
 */
namespace Scripts.Com.Game.Module.SelectLevelUI
{
    public class RankData
    {
        public int chapter;
        public int level;
        public int rank;
    }
}
