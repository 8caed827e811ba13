/*
 * Builds on DisposableBase: the first Dispose records its thread, runs Execute and passes any
 * exception to HandleError, so TryDispose never refuses. Afterwards the optional event is set and
 * disposed, and then AfterDispose runs. A Dispose from another thread during disposal blocks on
 * the event when one exists. A re-entrant call from the disposing thread returns at once instead
 * of waiting on itself.
 */
using System;
using System.Threading;

/// <summary>
/// 破棄処理中に別スレッドからDisposeされた場合、破棄の完了まで待てる基底クラス。
/// </summary>
public abstract class WaitableDisposable : DisposableBase, IDefaultProvider<IDisposable>
{
  static readonly IDisposable defaultDisposable = default(NullScope);

  readonly ManualResetEventSlim? Event;
  int ThreadId;

  protected abstract void Execute(bool disposing);

  /// <summary> 何もしないIDisposableを返す。 </summary>
  public static IDisposable DefaultDisposable()
    => defaultDisposable;

  static IDisposable IDefaultProvider<IDisposable>.Default
    => DefaultDisposable();

  /// <param name="waitable">破棄の完了を別スレッドで待てるようにするか</param>
  protected WaitableDisposable(bool waitable)
  {
    if (waitable)
    {
      Event = new();
    }
  }

  /// <summary>
  /// ManualResetEventSlimはEventWaitHandleよりは軽量だが、解放忘れが行われると中途半端に軽くないので。
  /// </summary>
  public bool HasWaitHandle
    => Event != null;

  protected virtual void HandleError(bool disposing, Exception exception)
  {
  }

  protected virtual void AfterDispose(bool disposing)
  {
  }

  protected sealed override bool TryDispose(bool disposing)
  {
    Volatile.Write(ref ThreadId, Environment.CurrentManagedThreadId);

    try
    {
      Execute(disposing);
    }
    catch (Exception e)
    {
      HandleError(disposing, e);
    }

    return true;
  }

  protected sealed override void DisposedMachines(bool disposing)
  {
    // Set before the event is disposed so waiters wake first; a waiter that reaches Wait after
    // disposal gets ObjectDisposedException, which WaitingMachine treats as finished.
    Event?.Set();

    ThreadId = 0;

    Event?.Dispose();

    AfterDispose(disposing);
  }

  protected sealed override void WaitingMachine(bool disposing, Mode3 previous)
  {
    if (HasWaitHandle && previous is Mode3.Disposing && Volatile.Read(ref ThreadId) != Environment.CurrentManagedThreadId)
    {
      try
      {
        Event!.Wait();
      }
      catch (ObjectDisposedException)
      {
        // The event is disposed only after it is set, so the disposal has completed.
      }
    }
  }
}
