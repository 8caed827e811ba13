/*
 * Adds one to an int reached by reference when constructed and takes one away on Dispose, so the
 * count follows the scopes that are alive; atomic picks Interlocked over a plain read and write.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using static System.Runtime.CompilerServices.MethodImplOptions;

/// <summary>
/// 生存している間だけカウンターを1増やすスコープ。
/// </summary>
public sealed class CounterScope : IDisposable
{
  /// <summary>
  /// Called in both the constructor and Dispose, so it must return a reference to the same int each
  /// time for the pair to cancel.
  /// </summary>
  readonly RefReturnFunc<int> Counter;
  readonly bool Atomic;

  [MethodImpl(AggressiveInlining)]
  public CounterScope(RefReturnFunc<int> counter, bool atomic = false)
  {
    Counter = counter;
    Atomic = atomic;

    if (Atomic)
    {
      Interlocked.Increment(ref Counter());

      return;
    }

    ref var value = ref Counter();
    value = value + 1;
  }

  [MethodImpl(AggressiveInlining)]
  public void Dispose()
  {
    if (Atomic)
    {
      Interlocked.Decrement(ref Counter());

      return;
    }

    ref var value = ref Counter();
    value = value - 1;
  }
}
