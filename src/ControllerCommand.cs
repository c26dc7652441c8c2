/// <summary>
/// 抽像命令。
/// </summary>
public class ControllerCommand : ICommand
{

    /// <summary>
    /// 执行命令
    /// </summary>
    /// <param name="message">通知内容</param>
    public virtual void Execute(Message message)
    {
         

    }
}
