/*
 * Groups int constants for dialog options: two unlock cost kinds and one text-dialog kind, so
 * callers pass these values by name.
 */
namespace Scripts.Com.Game.Module.SystemDialogUI
{
    /// <summary>
    /// 解锁花费类型(UnLockDialog的costType)：0金币，2体力
    /// </summary>
    public class UnLockType
    {
        public const int Gold = 0;
        public const int Power = 2;
    }

    /// <summary>
    /// 文本对话框类型(TextDialog的type)：0为普通提示，无后续操作
    /// </summary>
    public class ConsumeType
    {
        public const int Other = 0;
    }
}
