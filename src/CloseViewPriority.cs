/// <summary>
/// 返回键关闭界面的优先级(PriorityCalculater)：主界面在顶栏、结算(1)之上，在道具、商店(3)与对话框(10)之下
/// </summary>
public class CloseViewPriority
{
    /// <summary>
    /// As a const, 2 is compiled into every caller that reads it.
    /// </summary>
    public const int MainUIView = 2;
}
