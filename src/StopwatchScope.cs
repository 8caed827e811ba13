/*
 * Times nested regions on each thread with one thread-static Stopwatch and depth counter. The
 * outermost TimedScope restarts the watch and starts at zero ticks, and inner scopes start from
 * its current ticks. Complete lowers the depth, stops the watch once the outermost scope ends,
 * then passes the elapsed time and the state to the callback. Each scope should be completed once
 * on its own thread so the depth returns to zero.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using static System.Runtime.CompilerServices.MethodImplOptions;

/// <summary>
/// スレッドごとのストップウォッチで、入れ子にできる計測スコープを作る。
/// </summary>
public ref struct StopwatchScope
{
  [ThreadStatic]
  static Stopwatch? Watch;

  [ThreadStatic]
  static int Depth;

  /// <summary>
  /// Start uses a callback that does nothing, so its result is only useful through Elapsed.
  /// </summary>
  [MethodImpl(AggressiveInlining)]
  public static TimedScope<string?> Start(string? name = null)
    => new TimedScope<string?>(static (_, _) => { }, name);

  /// <summary>
  /// Completeで経過時間をコールバックへ渡す計測スコープ。
  /// </summary>
  public ref struct TimedScope<T0>
  {
    readonly Action<TimeSpan, T0> Callback;
    readonly T0 State;
    readonly long StartTicks;

    [MethodImpl(AggressiveInlining)]
    public TimedScope(Action<TimeSpan, T0> callback, T0 state)
    {
      Watch ??= new Stopwatch();

      if (Depth == 0)
      {
        StartTicks = 0;
        Watch.Restart();
      }
      else
      {
        StartTicks = Watch.ElapsedTicks;
      }

      Depth++;
      Callback = callback;
      State = state;
    }

    public TimeSpan Elapsed
      => Watch != null ? Stopwatch.GetElapsedTime(StartTicks, Watch.ElapsedTicks) : TimeSpan.Zero;

    [MethodImpl(AggressiveInlining)]
    public void Complete()
    {
      if (--Depth == 0)
      {
        Watch?.Stop();
      }

      Callback(Elapsed, State);
    }
  }
}
