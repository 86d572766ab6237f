/*
 * Names the two values an achievement's state field can take.
 */
namespace Scripts.Com.Game.Module.HonourUI
{
    /// <summary>
    /// 成就状态(HonourData.state)：0未完成，1可领取
    /// </summary>
    public class TaskState
    {
        public const int NoCompele = 0;
        public const int PASS = 1;
    }
}
