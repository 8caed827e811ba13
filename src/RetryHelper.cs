/*
 * Calls an action until it succeeds or maxAttempts calls have failed. Between attempts it catches
 * only TException and blocks for delay. attempts reports how many calls were made.
 */
using System;
using System.Threading.Tasks;

public static class RetryHelper
{
	public static bool TryRetry(Action action, int maxAttempts, TimeSpan delay, out int attempts) =>
		TryRetryOn<Exception>(action, maxAttempts, delay, out attempts);

	public static bool TryRetryOn<TException>(Action action, int maxAttempts, TimeSpan delay, out int attempts)
		where TException : Exception
	{
		attempts = 0;
		bool failed = false;
		while (true)
		{
			try
			{
				failed = false;
				attempts++;
				action.Invoke();
			}
			catch (TException)
			{
				failed = true;
				// Example: maxAttempts 3 with an action that always throws gives attempts 3 and
				// false; maxAttempts of zero or less allows one call, and other exception types
				// propagate.
				if (maxAttempts > 0 && attempts < maxAttempts)
				{
					if (delay.TotalMilliseconds > 0d)
					{
						Task.Delay(delay).Wait();
					}
					continue;
				}
			}
			break;
		}
		return !failed;
	}
}
