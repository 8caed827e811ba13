/// <summary>
/// Sealed subclass of NotifyingRunner that adds no members.
/// </summary>
public sealed class DefaultSession : NotifyingRunner
{
}
