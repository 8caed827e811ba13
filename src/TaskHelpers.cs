/*
 * Small Task utilities for wrapping, completed results, blocking waits and completion sources.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

public static class TaskHelpers
{
	public static TaskWrapper WrapTask(Task task) => new(task);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Task<T> CompletedValue<T>(T value) => Task.FromResult(value);

	/// <summary>
	/// GetResult blocks and rethrows the task's original exception rather than an
	/// AggregateException.
	/// </summary>
	public static T WaitForResult<T>(Task<T> task) => task.GetAwaiter().GetResult();

	/// <summary>
	/// Continuations run asynchronously, so code awaiting the task never runs inline inside
	/// TrySetResult.
	/// </summary>
	public static TaskCompletionSource<T> CreateCompletionSource<T>() =>
		new(TaskCreationOptions.RunContinuationsAsynchronously);
}
