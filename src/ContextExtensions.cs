/*
 * Runs a delegate on a SynchronizationContext, either blocking through Send or through Post with a
 * Task that finishes when the delegate does; also wraps an atomic increment.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

public static class ContextExtensions
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int IncrementCounter(ref int counter) => Interlocked.Increment(ref counter);

	public static void SendOnContext(SynchronizationContext context, Action action)
	{
		context.Send(state => ((Action)state!).Invoke(), action);
	}

	public static Task PostOnContextAsync(SynchronizationContext context, Action action)
	{
		// The completion source runs continuations asynchronously, and an exception from the
		// action faults the returned task instead of escaping on the context's thread.
		var completion = TaskHelpers.CreateCompletionSource<object?>();
		context.Post(state =>
		{
			try
			{
				((Action)state!).Invoke();
				completion.TrySetResult(null);
			}
			catch (Exception ex)
			{
				completion.TrySetException(ex);
			}
		}, action);
		return completion.Task;
	}
}
