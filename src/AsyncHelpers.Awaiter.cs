using System.Runtime.CompilerServices;

// The rest of AsyncHelpers (src/AsyncHelpers.cs): awaits a task without rethrowing its exception
// (AsyncRelayCommand.ObserveCompletion only needs to know that the execution ended).
public partial struct AsyncHelpers
{
    private readonly Task task;

    public partial struct ValueAwaiter
    {
        private readonly TaskAwaiter awaiter;

        public bool IsCompleted => awaiter.IsCompleted;

        public void OnCompleted(Action continuation) => awaiter.OnCompleted(continuation);

        public void UnsafeOnCompleted(Action continuation) => awaiter.UnsafeOnCompleted(continuation);
    }
}
