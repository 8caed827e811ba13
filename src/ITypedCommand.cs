/// <summary>
/// Marks a command whose parameter is of type <typeparamref name="T"/> (src/ConditionalCommandBase2.cs, src/AsyncCommand_TArg.cs).
/// </summary>
public interface ITypedCommand<in T>
{
}
