/// <summary>
/// A command run with a message's name, body and type.
/// </summary>
public interface ICommand
{
    void Execute(Message message);
}
