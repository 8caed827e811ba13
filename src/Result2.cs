using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Runtime.CompilerServices;

public readonly struct Result2<T> : IAddressable, IDescribed, IAlternated, IValueHolder<bool>, IFactory<T, Result2<T>>, IFactory2<T, Result2<T>>, IEquatable<Result2<T>>, IEquatable<T> where T : class
{
    public static readonly Result2<T> OkResult = new(true);

    private readonly T error;

    public Result2(bool assumeOk, string? failMessage = null, IEnumerable<string>? memberNames = null)
    {
        error = null!;
        if (assumeOk)
        {
            error = null!;
        }
        else if (typeof(T) == typeof(string))
        {
            error = (failMessage ?? "") as T ?? throw new UnreachableException();
        }
        else if (typeof(T) == typeof(ValidationResult))
        {
            error = new ValidationResult(failMessage ?? "", memberNames) as T ?? throw new UnreachableException();
        }
        else
        {
            ThrowHelper.ThrowArgument(null, "");
        }
    }

    public Result2(T result)
    {
        error = result;
    }

    private TResult? ValueAs<TResult>() where TResult : class
    {
        return typeof(T) == typeof(TResult) ? error as TResult : null;
    }

    public bool IsOk
    {
        get => error == null;
    }

    public string? ErrorText
    {
        get => error?.ToString() ?? (error != null ? "" : null);
    }

    public override string ToString()
    {
        return ErrorText ?? "Ok";
    }

    string IDescribed.Description => ToString();
    string? IAlternated.Text => ErrorText;
    static T IFactory2<T, Result2<T>>.Create(Result2<T> source) => source.error;

    public bool Equals(T other)
    {
        if (error == null && other == null)
        {
            return true;
        }

        if (error == null || other == null)
        {
            return false;
        }

        if (ValueAs<string>() is { } memo1 && other is string memo2 && string.Equals(memo1, memo2, StringComparison.Ordinal))
        {
            return true;
        }

        if (ValueAs<ValidationResult>() is { } memo3 && other is ValidationResult memo4 && string.Equals(memo3.ErrorMessage, memo4.ErrorMessage, StringComparison.Ordinal))
        {
            return true;
        }

        return EqualityComparer<T>.Default.Equals(error, other);
    }

    public bool Equals(Result2<T> other)
    {
        return Equals(other.error);
    }

    public override bool Equals(object? obj)
    {
        return obj is Result2<T> y && Equals(y);
    }

    public static bool AreEqual(Result2<T> left, Result2<T> right)
    {
        return left.Equals(right);
    }

    public static bool AreNotEqual(Result2<T> left, Result2<T> right)
    {
        return !left.Equals(right);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsOkOf(Result2<T> value)
    {
        return value.error == null;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsErrorOf(Result2<T> value)
    {
        return value.error != null;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsOkValue(Result2<T> value)
    {
        return value.error == null;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Result2<T> FromFlag(bool value)
    {
        return new Result2<T>(value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T ToValue(Result2<T> value)
    {
        return value.error;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Result2<T> FromValue(T result)
    {
        return new Result2<T>(result);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Result2<T> FromTuple((bool assumeOk, T? value) arg)
    {
        if (arg.assumeOk)
        {
            return OkResult;
        }

        ArgumentNullException.ThrowIfNull(arg.value);
        return new Result2<T>(arg.value);
    }

    public override int GetHashCode()
    {
        return error is string memo ? memo.GetHashCode(StringComparison.Ordinal) : error?.GetHashCode() ?? 0;
    }
}
