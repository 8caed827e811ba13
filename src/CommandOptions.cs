/// <summary>
/// Options of <see cref="AsyncRelayCommand"/> and <see cref="AsyncRelayCommand2{T}"/>.
/// </summary>
[Flags]
public enum CommandOptions
{
    None = 0,
    AllowConcurrentExecutions = 1 << 0,
    FlowExceptionsToTaskScheduler = 1 << 1,
}
