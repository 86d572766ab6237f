/*
 * Passes each event straight to Umeng.Analytics with its arguments unchanged, holding no state of
 * its own.
 */
namespace Scripts.Com.Game.Module.GameCenter
{
    /// <summary>
    /// 统计：关卡开始、完成、失败，游戏币消费与充值，报给友盟
    /// </summary>
    public class GameCenterManager
    {
        public static GameCenterManager instance = new GameCenterManager();

        /// <summary>
        /// Does nothing, so the reporting methods do not depend on it being called first.
        /// </summary>
        public void Initialize()
        {
        }

        public void StartLevel(string level)
        {
            Umeng.Analytics.StartLevel(level);
        }

        public void FinishLevel(string level)
        {
            Umeng.Analytics.FinishLevel(level);
        }

        public void FailLevel(string level)
        {
            Umeng.Analytics.FailLevel(level);
        }

        /// <summary>
        /// 用游戏币购买道具
        /// </summary>
        public void Buy(string item, int amount, int price)
        {
            Umeng.Analytics.Buy(item, amount, price);
        }

        /// <summary>
        /// 充值得到游戏币
        /// </summary>
        public void Pay(double cash, int source, int coin)
        {
            Umeng.Analytics.Pay(cash, source, coin);
        }

        /// <summary>
        /// 充值并购买道具
        /// </summary>
        public void Pay(double cash, int source, string item, int amount, int price)
        {
            // Reports the payment and the item bought with it in a single call.
            Umeng.Analytics.Pay(cash, source, item, amount, price);
        }
    }
}
