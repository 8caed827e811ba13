/*
 * Holds one Action and runs it when the scope is disposed, so a using block runs cleanup on exit;
 * Empty gives a scope that does nothing.
 */
using System;
using System.Runtime.CompilerServices;
using static System.Runtime.CompilerServices.MethodImplOptions;

/// <summary>
/// Dispose時に処理を呼ぶスコープ。
/// </summary>
public ref struct ActionScope : IDisposable, IDefaultProvider<ActionScope>
{
  readonly Action Core;

  /// <param name="action">Dispose時に呼ぶ処理</param>
  public ActionScope(Action action)
    => Core = action;

  /// <summary> 何もしないスコープ。 </summary>
  public static ActionScope Empty()
    => new ActionScope(static () => { });

  static ActionScope IDefaultProvider<ActionScope>.Default => Empty();

  [MethodImpl(AggressiveInlining)]
  public void Dispose()
    => Core();
}
