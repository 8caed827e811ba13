using System;
using System.Numerics;

/// <summary>Component-wise arithmetic on tuple values.</summary>
public static class VectorOperations
{
    /// <summary>Adds <paramref name="right"/> to <paramref name="left"/> component by component.</summary>
    public static TSelf Add<TSelf, TOther, T>(TSelf left, TOther right)
        where TSelf : INamedTuple<TSelf, T>
        where TOther : System.Runtime.CompilerServices.ITuple
        where T : INumber<T>
    {
        return Combine<TSelf, TOther, T>(left, right, static (a, b) => a + b);
    }

    /// <summary>Subtracts <paramref name="right"/> from <paramref name="left"/> component by component.</summary>
    public static TSelf Subtract<TSelf, TOther, T>(TSelf left, TOther right)
        where TSelf : INamedTuple<TSelf, T>
        where TOther : System.Runtime.CompilerServices.ITuple
        where T : INumber<T>
    {
        return Combine<TSelf, TOther, T>(left, right, static (a, b) => a - b);
    }

    private static TSelf Combine<TSelf, TOther, T>(TSelf left, TOther right, Func<T, T, T> operation)
        where TSelf : INamedTuple<TSelf, T>
        where TOther : System.Runtime.CompilerServices.ITuple
        where T : INumber<T>
    {
        var values = new T[left.Length];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = operation((T)left[i]!, i < right.Length ? (T)right[i]! : T.Zero);
        }
        return TSelf.TryFromSpan(values, out TSelf result) ? result : left;
    }
}
