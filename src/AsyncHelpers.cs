/*
 * Makes a Task awaitable through a struct: GetAwaiter builds a ValueAwaiter that holds the task's
 * own awaiter, and GetResult returns without reading the task's result or exception.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

public partial struct AsyncHelpers
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public AsyncHelpers(Task task) => this.task = task;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ValueAwaiter GetAwaiter() => new(task);

    public partial struct ValueAwaiter : ICriticalNotifyCompletion, INotifyCompletion
    {
        public ValueAwaiter(Task task) => awaiter = task.GetAwaiter();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetResult()
        {
        }
    }
}
