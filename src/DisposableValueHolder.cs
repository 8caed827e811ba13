/*
 * Keeps one value of type T0, set at construction and read through Value or the static GetValue,
 * on top of the disposal handling of WaitableDisposable.
 */
using System.Runtime.CompilerServices;
using static System.Runtime.CompilerServices.MethodImplOptions;

/// <summary>
/// 値を保持する、破棄可能なオブジェクト。
/// </summary>
/// <typeparam name="T0">保持する値の型</typeparam>
public abstract class ValueHolder<T0>
  : WaitableDisposable, IValueHolder<T0>
{
  protected T0 Counter;

  protected ValueHolder(T0 value, bool waitable) : base(waitable)
    => Counter = value;

  public T0 Value
    => Counter;

  [MethodImpl(AggressiveInlining)]
  public static T0 GetValue(ValueHolder<T0> holder)
    => holder.Counter;
}
