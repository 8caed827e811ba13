/*
 * Guards disposal with a byte state changed by compare-exchange: only a caller that finds
 * NotInitialized moves it to Disposing, asks TryDispose whether to go on, then marks Disposed and
 * calls DisposedMachines. Every other caller, concurrent or re-entrant, goes to WaitingMachine
 * with the state it found. Dispose passes true and suppresses finalization; the finalizer passes
 * false.
 */
using System;
using System.Threading;

/// <summary>
/// IDisposableの賢い排除。FinalizeもDisposeもDisposeが発生されないと作用しないので便利。
/// </summary>
public abstract class DisposableBase : IDisposable
{
  byte LState;

  /// <summary>
  /// 現在の破棄状態を返す。
  /// まだDisposing途中であることを区別する。
  /// </summary>
  public Mode3 State
    => (Mode3)Volatile.Read(ref LState);

  /// <summary>
  /// Disposedになっていたらtrueを返す。
  /// まだDisposing途中であればfalseを返す。
  /// </summary>
  public bool IsDisposed
    => State is Mode3.Disposed;

  /// <summary>
  /// 破棄処理を続行するか決める。
  /// falseを返すと、破棄されていない状態に戻る。
  /// </summary>
  protected virtual bool TryDispose(bool disposing)
    => true;

  /// <summary>
  /// オブジェクトの破棄後に行われる処理
  /// </summary>
  protected virtual void DisposedMachines(bool disposing)
  {
  }

  protected virtual void WaitingMachine(bool disposing, Mode3 previous)
  {
  }

  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  private void Dispose(bool disposing)
  {
    var previous = (Mode3)Interlocked.CompareExchange(ref LState, (byte)Mode3.Disposing, (byte)Mode3.NotInitialized);

    if (previous is Mode3.NotInitialized)
    {
      if (!TryDispose(disposing))
      {
        // Rolling back to NotInitialized lets a later Dispose try again; because Dispose still
        // calls SuppressFinalize afterwards, the finalizer will not retry.
        Volatile.Write(ref LState, (byte)Mode3.NotInitialized);

        return;
      }

      Volatile.Write(ref LState, (byte)Mode3.Disposed);

      DisposedMachines(disposing);
    }
    else
    {
      WaitingMachine(disposing, previous); // 再入処理でもある。
    }
  }

  ~DisposableBase() => Dispose(false);

  protected DisposableBase()
  {
  }
}
