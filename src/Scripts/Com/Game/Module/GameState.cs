/*
 * Names the success value so code can compare a mini-game's gameState against a constant instead
 * of the literal 1.
 */
namespace Scripts.Com.Game.Module
{
    /// <summary>
    /// 小游戏状态（与MiniGame.gameState比较）：Normal为1，即成功、提示点亮；0进行中、2失败、-1等待延时成功在代码中直接写数值
    /// </summary>
    public static class GameState
    {
        public const int Normal = 1;
    }
}
