using System;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

/// <summary>
///  Represents a pair of values of the same type which can only live on the stack.
/// </summary>
/// <typeparam name="T">Specifies the type of the values.</typeparam>
public readonly ref struct RefPair<T>
{
    private readonly T first;
    private readonly T second;
    private readonly bool initialized;

    /// <summary>
    ///  Initializes a new pair in which both values are the specified value.
    /// </summary>
    /// <param name="value">The value to assign to both items.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RefPair(T value)
    {
        this.first = this.second = value;
        Initialized = true;
    }

    /// <summary>
    ///  Creates a pair in which both values are the specified value.
    /// </summary>
    public static RefPair<T> Create(T value) => new(value);

    /// <summary>
    ///  Initializes a new pair from the specified values.
    /// </summary>
    /// <param name="first">The first value.</param>
    /// <param name="second">The second value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RefPair(T first, T second)
    {
        this.first = first;
        this.second = second;
        Initialized = true;
    }

    /// <summary>
    ///  Returns the first value of the current pair.
    /// </summary>
    public T First
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.first;
    }

    /// <summary>
    ///  Returns the second value of the current pair.
    /// </summary>
    public T Second
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.second;
    }

    private bool Initialized
    {
        init => this.initialized = value;
    }

    /// <summary>
    ///  Deconstructs the current pair into its values.
    /// </summary>
    /// <param name="first">The first value of the current pair.</param>
    /// <param name="second">The second value of the current pair.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Deconstruct(out T first, out T second)
    {
        first = First;
        second = Second;
    }

    /// <summary>
    ///  Converts the specified value tuple as a pair.
    /// </summary>
    /// <param name="valueTuple">The value tuple to convert.</param>
    /// <returns>The <see langword="struct"/> instance that is equivalent to <paramref name="valueTuple"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RefPair<T> From(ValueTuple<T, T> valueTuple)
    {
        return new(valueTuple.Item1, valueTuple.Item2);
    }

    /// <summary>
    ///  Converts the specified value as a pair.
    /// </summary>
    /// <param name="item1">The item to wrap as a pair.</param>
    /// <returns>The <see langword="struct"/> instance that is equivalent to <paramref name="item1"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RefPair<T> From(T item1)
    {
        return new(item1);
    }
}
/// <summary>
///  Represents a value that carries no data; all instances are equal.
/// </summary>
public struct Unit : IEquatable<Unit>
{
    /// <summary>
    ///  Returns whether the current instance has the same value of <paramref name="other"/>.
    /// </summary>
    /// <param name="other">The instance to compare.</param>
    /// <returns>Whether the two instances have the same value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(Unit other)
    {
        return true;
    }

    /// <inheritdoc/>
    public override bool Equals(object? obj)
    {
        return obj is Unit;
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
        return 0;
    }

    /// <summary>
    ///  Determines whether two <see cref="Unit"/> instances are equal.
    /// </summary>
    /// <param name="left">The left instance.</param>
    /// <param name="right">The right instance.</param>
    /// <returns><see langword="true"/> if <paramref name="left"/> is equals to <paramref name="right"/>;
    ///  otherwise, <see langword="false"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(Unit left, Unit right)
    {
        return true;
    }

    /// <summary>
    ///  Determines whether two <see cref="Unit"/> instances are unequal.
    /// </summary>
    /// <param name="left">The left instance.</param>
    /// <param name="right">The right instance.</param>
    /// <returns><see langword="true"/> if <paramref name="left"/> is unequals to <paramref name="right"/>;
    ///  otherwise, <see langword="false"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(Unit left, Unit right)
    {
        return false;
    }
}
/// <summary>
///  Represents a progress value.
/// </summary>
/// <remarks>
///  The value range is from 0 to 1 (same as <see langword="float"/>).
/// </remarks>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public partial struct Progress :
    IBindable<float>, IBounded<float>, IValueHolder<float>, ICommandLifecycle, IFormattableText, IFormattable,
    IMinMaxValue<Progress>,
    IOrderable<int>, IComparable<int>, IEquatable<int>,
    IOrderable<float>, IComparable<float>, IEquatable<float>,
    IOrderable<double>, IComparable<double>, IEquatable<double>,
    IEquatable<StatusCode>, IEquatable<Mode3>,
    IOrderable<Progress>, IComparable<Progress>, IEquatable<Progress>
{
    #region Shared fields

    /// <summary>
    ///  Represents the completed progress.
    /// </summary>
    private static readonly Progress completed = new(1.0f, StatusCode.Completed);

    /// <summary>
    ///  Represents the zero progress.
    /// </summary>
    private static readonly Progress zero;

    #endregion
    #region Private data fields

    /// <summary>
    ///  Stores the UTC time timestamp.
    /// </summary>
    private readonly DateTime time;

    /// <summary>
    ///  Stores the value of the progress, representing on 100%.
    /// </summary>
    private float value;

    /// <summary>
    ///  Stores the status of the progress.
    /// </summary>
    private StatusCode status;

    #endregion
    #region Constructors

    /// <summary>
    ///  Returns the completed progress.
    /// </summary>
    /// <returns>A progress with the full value and the completed status.</returns>
    public static Progress GetCompleted() => completed;

    /// <summary>
    ///  Returns the zero progress.
    /// </summary>
    /// <returns>The default progress.</returns>
    public static Progress GetZero() => zero;

    static Progress IMinMaxValue<Progress>.MaxValue => completed;

    static Progress IMinMaxValue<Progress>.MinValue => zero;

    /// <summary>
    ///  Initializes a new instance of the <see cref="Progress"/> struct by the specified status.
    /// </summary>
    /// <param name="status">The status.</param>
    /// <param name="time">The UTC time for timestamp in which this instance is created.</param>
    public Progress(StatusCode status, DateTime? time = null)
    {
        this.value = 0.0f;
        this.time = time ?? DateTime.UtcNow;
        Status = status;
    }

    /// <summary>
    ///  Initializes a new instance of the <see cref="Progress"/> struct by the specified percentage and status.
    /// </summary>
    /// <param name="value">The percentage, from 0 to 100.</param>
    /// <param name="status">The status, which is default equals to <see cref="StatusCode.Normal"/>.</param>
    /// <param name="throwsOutside">Whether to throw when the first argument is outside of the range 0 to 100.</param>
    /// <param name="time">The UTC time for timestamp in which this instance is created.</param>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="throwsOutside"/> is set to <see langword="true"/>,
    ///  while <paramref name="value"/> is outside of the range from 0 to 100.</exception>
    public Progress(int value, StatusCode status = StatusCode.Normal, bool throwsOutside = false, DateTime? time = null)
    {
        this.value = 0.0f;
        this.status = default;
        if (throwsOutside)
        {
            ArgumentOutOfRangeException.ThrowIfNegative(value);
            ArgumentOutOfRangeException.ThrowIfGreaterThan(value, 100);
        }
        else
        {
            value = int.Clamp(value, 0, 100);
        }

        this.time = time ?? DateTime.UtcNow;
        Fraction = value * 0.01f;
        Status = status;
    }

    /// <summary>
    ///  Initializes a new instance of the <see cref="Progress"/> struct by the specified value and status.
    /// </summary>
    /// <param name="value">The value, from 0 to 1.</param>
    /// <param name="status">The status, which is default equals to <see cref="StatusCode.Normal"/>.</param>
    /// <param name="throwsOutside">Whether to throw when the first argument is outside of the range 0 to 1.</param>
    /// <param name="time">The UTC time for timestamp in which this instance is created.</param>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="throwsOutside"/> is set to <see langword="true"/>,
    ///  while <paramref name="value"/> is outside of the range from 0 to 1.</exception>
    public Progress(float value, StatusCode status = StatusCode.Normal, bool throwsOutside = false, DateTime? time = null)
    {
        this.value = 0.0f;
        this.status = default;
        if (throwsOutside)
        {
            ArgumentOutOfRangeException.ThrowIfNegative(value);
            ArgumentOutOfRangeException.ThrowIfGreaterThan(value, 1.0f);
        }
        else
        {
            value = float.Clamp(value, 0.0f, 1.0f);
        }

        this.time = time ?? DateTime.UtcNow;
        Fraction = value;
        Status = status;
    }

    /// <summary>
    ///  Initializes a new instance of the <see cref="Progress"/> struct by the elapsed and the remaining time.
    /// </summary>
    /// <param name="positiveTime">The elapsed time.</param>
    /// <param name="negativeTime">The remaining time.</param>
    public Progress(TimeSpan positiveTime, TimeSpan negativeTime)
    {
        this.status = default;
        this.time = DateTime.UtcNow - positiveTime;
        if (positiveTime.Ticks <= 0)
        {
            this.value = 0.0f;
            this.status = positiveTime.Ticks + negativeTime.Ticks > 0 ? StatusCode.None : StatusCode.Unknown;
            return;
        }
        else if (negativeTime.Ticks <= 0)
        {
            this.value = 1.0f;
            this.status = StatusCode.Completed;
            return;
        }

        Fraction = float.Clamp((float)(positiveTime.TotalSeconds /
                                    (positiveTime.TotalSeconds + negativeTime.TotalSeconds)), 0.0f, 1.0f);
        Status = StatusCode.Running;
    }

    /// <summary>
    ///  Initializes a new instance of the <see cref="Progress"/> struct by the specified value, status and time.
    /// </summary>
    /// <param name="value">The value, clamped to the range 0 to 1.</param>
    /// <param name="status">The status.</param>
    /// <param name="time">The UTC time for timestamp in which this instance is created.</param>
    public Progress(float value, StatusCode status, DateTime time)
    {
        this.time = time;
        this.Fraction = float.Clamp(value, 0.0f, 1.0f);
        Status = status;
    }

    /// <summary>
    ///  Gets the timestamp of the current progress.
    /// </summary>
    public DateTime StartedAt => this.time;

    /// <summary>
    ///  Gets the elapsed timespan of the current progress.
    /// </summary>
    public TimeSpan Elapsed
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => DateTime.UtcNow - this.StartedAt;
    }

    /// <summary>
    ///  Gets the estimated remaining timespan of the current progress.
    /// </summary>
    /// <returns>If <see cref="Kind"/> is <see cref="Mode3.Progress"/>, or <see cref="Fraction"/> is greater than or
    ///  equal to 1, returns <see cref="TimeSpan.Zero"/>; if <see cref="Fraction"/> is not greater than 0, returns
    ///  <see cref="TimeSpan.MaxValue"/>; otherwise, returns the remaining timespan.</returns>
    public TimeSpan Remaining => this.Kind == Mode3.Progress ? TimeSpan.Zero :
        !(this.Fraction > 0.0f) ? TimeSpan.MaxValue :
        !(this.Fraction < 1.0f) ? TimeSpan.Zero :
        Elapsed * (double)(1.0f - this.Fraction) / this.Fraction;

    /// <summary>
    ///  Gets the value of the progress, representing the number in 100%.
    /// </summary>
    /// <remarks>
    ///  If the value range is from 0 to 100, use <see cref="Percent"/> instend.
    /// </remarks>
    [JsonPropertyName("Value")]
    public float Fraction
    {
        get => this.value;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.value = float.Max(0.0f, float.Min(1.0f, value));
    }

    /// <summary>
    ///  Gets the value of the progress, representing the number in between 0 and 100.
    /// </summary>
    public int Percent
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (int)float.Round(this.Fraction * 100, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    ///  Gets or sets the status of the progress.
    /// </summary>
    [JsonPropertyName("Unit")]
    public StatusCode Status
    {
        get => this.status;
        set => this.status = value;
    }

    /// <summary>
    ///  Gets the kind of the current status.
    /// </summary>
    public Mode3 Kind => CoreHelpers.GetKind(Status);

    #endregion
    #region Public and private methods

    /// <summary>
    ///  Returns a string that represents the current progress object, and formats the value with the "P" format.
    /// </summary>
    /// <returns>A formatted string for displaying the current object.</returns>
    public override string ToString()
    {
        return FormatText(Permissions.Read, "P", null);
    }

    /// <summary>
    ///  Returns a string that represents the current progress object, and formats the value with the specified
    ///  format.
    /// </summary>
    /// <param name="format">The numeric format of the value.</param>
    /// <param name="formatProvider">The format provider. This argument can be <see langword="null"/>.</param>
    /// <returns>A formatted string for displaying the current object.</returns>
    public string ToString(string? format, IFormatProvider? formatProvider)
    {
        return FormatText(Permissions.Read, format, formatProvider);
    }

    /// <summary>
    ///  Returns a string that represents the current progress object, and formats the value with the custom
    ///  numeric culture format.
    /// </summary>
    /// <param name="separator">The options selecting which label of the status is shown.</param>
    /// <param name="format">The numeric format of the value.</param>
    /// <param name="provider">The format provider. This argument can be <see langword="null"/>.</param>
    /// <returns>A formatted string for displaying the current object.</returns>
    public string FormatText(Permissions separator, string? format = "P", IFormatProvider? provider = null)
    {
        return FormatWithLabel(null, separator, format, provider);
    }

    /// <summary>
    ///  Returns a string that represents the current progress object, and formats the value with the custom
    ///  numeric culture format.
    /// </summary>
    /// <param name="colorTypeFormatter">The external formatter of the status label. This argument can be
    ///  <see langword="null"/>.</param>
    /// <param name="separator">The options selecting which label of the status is shown.</param>
    /// <param name="format">The numeric format of the value.</param>
    /// <param name="provider">The format provider. This argument can be <see langword="null"/>.</param>
    /// <returns>A formatted string for displaying the current object.</returns>
    public string FormatWithLabel(Func<StatusCode, string>? colorTypeFormatter, Permissions separator, string? format = "P",
        IFormatProvider? provider = null)
    {
        bool flag = EnumHelpers.HasFlag<Permissions>(separator, Permissions.Read);
        string? text = colorTypeFormatter?.Invoke(this.Status);
        text ??= (flag ? EnumHelpers.EnumInfo<StatusCode>.AttributeMap<FormattedTextAttribute>.AttributeByValue[this.Status]?.Secondary :
            EnumHelpers.EnumInfo<StatusCode>.AttributeMap<FormattedTextAttribute>.AttributeByValue[this.Status]?.Primary) ?? this.Status.ToString();
        return this.Kind switch
        {
        Mode3.Number => text + "" + Fraction.ToString(format, provider),
        Mode3.Progress => text + " (" + this.Fraction.ToString(format, provider) + ")",
        _ => text + "" + Elapsed.ToString("", provider) + ')'
        };
    }

    #endregion
}
public partial struct Progress
{
    #region Static numeral methods

    /// <summary>
    ///  Parses the comparison between the current instance and the specified percentage integer, and returns
    ///  the indication whether the current instance value D is anything; it is less than, greater than, or equal
    ///  to the value of <paramref name="value"/>.
    /// </summary>
    /// <param name="value">The comparing percentage integer.</param>
    /// <returns>A positive number if D &gt; <paramref name="value"/>,
    ///  a negative number if D &lt; <paramref name="value"/>,
    ///  or zero if D = <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(int value) => this.Percent.CompareTo(int.Clamp(value, 0, 100));

    /// <summary>
    ///  Indicates whether the source <see cref="Progress"/> object in percentage is
    ///  less than the specified percentage integer.
    /// </summary>
    /// <param name="p">The progress to compare.</param>
    /// <param name="value">The value to compare to.</param>
    /// <returns>Whether the percentage of <paramref name="p"/> is less than <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentLessThanInt(Progress p, int value) => p.Percent < int.Clamp(value, 0, 100);

    /// <summary>
    ///  Indicates whether the source <see cref="Progress"/> object in percentage is
    ///  greater than the specified percentage integer.
    /// </summary>
    /// <param name="p">The progress to compare.</param>
    /// <param name="value">The value to compare to.</param>
    /// <returns>Whether the percentage of <paramref name="p"/> is greater than <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentGreaterThanInt(Progress p, int value) => p.Percent > int.Clamp(value, 0, 100);

    /// <summary>
    ///  Indicates whether the source <see cref="Progress"/> object in percentage is
    ///  less than or equal to the specified percentage integer.
    /// </summary>
    /// <param name="p">The progress to compare.</param>
    /// <param name="value">The value to compare to.</param>
    /// <returns>Whether the percentage of <paramref name="p"/> is less than or equal to
    ///  <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentAtMostInt(Progress p, int value) => p.Percent <= int.Clamp(value, 0, 100);

    /// <summary>
    ///  Indicates whether the source <see cref="Progress"/> object in percentage is
    ///  greater than or equal to the specified percentage integer.
    /// </summary>
    /// <param name="p">The progress to compare.</param>
    /// <param name="value">The value to compare to.</param>
    /// <returns>Whether the percentage of <paramref name="p"/> is greater than or equal to
    ///  <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentAtLeastInt(Progress p, int value) => p.Percent >= int.Clamp(value, 0, 100);

    /// <summary>
    ///  Indicates whether the specified percentage integer is
    ///  less than the source <see cref="Progress"/> object in percentage.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="p">The progress to compare to.</param>
    /// <returns>Whether <paramref name="value"/> is less than the percentage of <paramref name="p"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IntLessThanPercent(int value, Progress p) => int.Clamp(value, 0, 100) < p.Percent;

    /// <summary>
    ///  Indicates whether the specified percentage integer is
    ///  greater than the source <see cref="Progress"/> object in percentage.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="p">The progress to compare to.</param>
    /// <returns>Whether <paramref name="value"/> is greater than the percentage of <paramref name="p"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IntGreaterThanPercent(int value, Progress p) => int.Clamp(value, 0, 100) > p.Percent;

    /// <summary>
    ///  Indicates whether the specified percentage integer is
    ///  less than or equal to the source <see cref="Progress"/> object in percentage.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="p">The progress to compare to.</param>
    /// <returns>Whether <paramref name="value"/> is less than or equal to the percentage of
    ///  <paramref name="p"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IntAtMostPercent(int value, Progress p) => int.Clamp(value, 0, 100) <= p.Percent;

    /// <summary>
    ///  Indicates whether the specified percentage integer is
    ///  greater than or equal to the source <see cref="Progress"/> object in percentage.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="p">The progress to compare to.</param>
    /// <returns>Whether <paramref name="value"/> is greater than or equal to the percentage of
    ///  <paramref name="p"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IntAtLeastPercent(int value, Progress p) => int.Clamp(value, 0, 100) >= p.Percent;

    /// <summary>
    ///  Returns a value that indicates whether the current source <see cref="Progress"/> object in percentage is
    ///  the same to the specified percentage value.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <returns>Whether the current instance has the same value has <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(int value) => Percent == int.Clamp(value, 0, 100);

    /// <summary>
    ///  Returns a value that indicates whether the source <see cref="Progress"/> object in percentage is
    ///  the same to the specified percentage value.
    /// </summary>
    /// <param name="left">The value instance to compare.</param>
    /// <param name="value">The value to compare.</param>
    /// <returns>Whether this instance has the same value has <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentEqualsInt(Progress left, int value) => left.Percent == int.Clamp(value, 0, 100);

    /// <summary>
    ///  Returns a value that indicates whether the source <see cref="Progress"/> object in percentage is
    ///  unequal to the specified percentage value.
    /// </summary>
    /// <param name="left">The value instance to compare.</param>
    /// <param name="value">The value to compare.</param>
    /// <returns>Whether this instance has the different value of <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentNotEqualsInt(Progress left, int value) => !(left.Percent == int.Clamp(value, 0, 100));

    /// <summary>
    ///  Returns a value that indicates whether the specified percentage integer is
    ///  the same to the source <see cref="Progress"/> object in percentage.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="right">The value instance to compare to.</param>
    /// <returns>Whether <paramref name="value"/> has the same value as <paramref name="right"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IntEqualsPercent(int value, Progress right) => int.Clamp(value, 0, 100) == right.Percent;

    /// <summary>
    ///  Returns a value that indicates whether the specified percentage integer is
    ///  unequal to the source <see cref="Progress"/> object in percentage.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="right">The value instance to compare to.</param>
    /// <returns>Whether <paramref name="value"/> has a different value from <paramref name="right"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IntNotEqualsPercent(int value, Progress right) => !(int.Clamp(value, 0, 100) == right.Percent);

    /// <summary>
    ///  Parses the comparison between the current instance and the specified percentage value, and returns
    ///  the indication whether the current instance value D is anything; it is less than, greater than, or equal
    ///  to the value of <paramref name="value"/>.
    /// </summary>
    /// <param name="value">The comparing percentage value.</param>
    /// <returns>A positive number if D &gt; <paramref name="value"/>,
    ///  a negative number if D &lt; <paramref name="value"/>,
    ///  or zero if D = <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(float value) => this.Fraction.CompareTo(float.Clamp(value, 0, 1));

    /// <summary>
    ///  Indicates whether the source <see cref="Progress"/> object is
    ///  less than the specified fraction.
    /// </summary>
    /// <param name="p">The progress to compare.</param>
    /// <param name="value">The value to compare to.</param>
    /// <returns>Whether the value of <paramref name="p"/> is less than <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentLessThanFraction(Progress p, float value) => p.Fraction < float.Clamp(value, 0.0f, 1.0f);

    /// <summary>
    ///  Indicates whether the source <see cref="Progress"/> object is
    ///  greater than the specified fraction.
    /// </summary>
    /// <param name="p">The progress to compare.</param>
    /// <param name="value">The value to compare to.</param>
    /// <returns>Whether the value of <paramref name="p"/> is greater than <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentGreaterThanFraction(Progress p, float value) => p.Fraction > float.Clamp(value, 0.0f, 1.0f);

    /// <summary>
    ///  Indicates whether the source <see cref="Progress"/> object is
    ///  less than or equal to the specified fraction.
    /// </summary>
    /// <param name="p">The progress to compare.</param>
    /// <param name="value">The value to compare to.</param>
    /// <returns>Whether the value of <paramref name="p"/> is less than or equal to <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentAtMostFraction(Progress p, float value) => p.Fraction <= float.Clamp(value, 0.0f, 1.0f);

    /// <summary>
    ///  Indicates whether the source <see cref="Progress"/> object is
    ///  greater than or equal to the specified fraction.
    /// </summary>
    /// <param name="p">The progress to compare.</param>
    /// <param name="value">The value to compare to.</param>
    /// <returns>Whether the value of <paramref name="p"/> is greater than or equal to
    ///  <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentAtLeastFraction(Progress p, float value) => p.Fraction >= float.Clamp(value, 0.0f, 1.0f);

    /// <summary>
    ///  Indicates whether the specified fraction is
    ///  less than the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="p">The progress to compare to.</param>
    /// <returns>Whether <paramref name="value"/> is less than the value of <paramref name="p"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool FractionLessThanPercent(float value, Progress p) => float.Clamp(value, 0, 1) < p.Fraction;

    /// <summary>
    ///  Indicates whether the specified fraction is
    ///  greater than the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="p">The progress to compare to.</param>
    /// <returns>Whether <paramref name="value"/> is greater than the value of <paramref name="p"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool FractionGreaterThanPercent(float value, Progress p) => float.Clamp(value, 0, 1) > p.Fraction;

    /// <summary>
    ///  Indicates whether the specified fraction is
    ///  less than or equal to the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="p">The progress to compare to.</param>
    /// <returns>Whether <paramref name="value"/> is less than or equal to the value of <paramref name="p"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool FractionAtMostPercent(float value, Progress p) => float.Clamp(value, 0, 1) <= p.Fraction;

    /// <summary>
    ///  Indicates whether the specified fraction is
    ///  greater than or equal to the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="p">The progress to compare to.</param>
    /// <returns>Whether <paramref name="value"/> is greater than or equal to the value of
    ///  <paramref name="p"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool FractionAtLeastPercent(float value, Progress p) => float.Clamp(value, 0, 1) >= p.Fraction;

    /// <summary>
    ///  Returns a value that indicates whether the current source <see cref="Progress"/> object is
    ///  the same to the specified fraction.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <returns>Whether the current instance has the same value has <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(float value) => this.Fraction == float.Clamp(value, 0, 1);

    /// <summary>
    ///  Returns a value that indicates whether the source <see cref="Progress"/> object is
    ///  the same to the specified fraction.
    /// </summary>
    /// <param name="left">The value instance to compare.</param>
    /// <param name="value">The value to compare.</param>
    /// <returns>Whether this instance has the same value has <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentEqualsFraction(Progress left, float value) => left.Fraction == float.Clamp(value, 0, 1);

    /// <summary>
    ///  Returns a value that indicates whether the source <see cref="Progress"/> object is
    ///  unequal to the specified fraction.
    /// </summary>
    /// <param name="left">The value instance to compare.</param>
    /// <param name="value">The value to compare.</param>
    /// <returns>Whether this instance has the different value of <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentNotEqualsFraction(Progress left, float value) => !(left.Fraction == float.Clamp(value, 0, 1));

    /// <summary>
    ///  Returns a value that indicates whether the specified fraction is
    ///  the same to the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="right">The value instance to compare to.</param>
    /// <returns>Whether <paramref name="value"/> has the same value as <paramref name="right"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool FractionEqualsPercent(float value, Progress right) => float.Clamp(value, 0, 1) == right.Fraction;

    /// <summary>
    ///  Returns a value that indicates whether the specified fraction is
    ///  unequal to the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="right">The value instance to compare to.</param>
    /// <returns>Whether <paramref name="value"/> has a different value from <paramref name="right"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool FractionNotEqualsPercent(float value, Progress right) => !(float.Clamp(value, 0, 1) == right.Fraction);

    /// <summary>
    ///  Parses the comparison between the current instance and the specified percentage value, and returns
    ///  the indication whether the current instance value D is anything; it is less than, greater than, or equal
    ///  to the value of <paramref name="value"/>.
    /// </summary>
    /// <param name="value">The comparing percentage value.</param>
    /// <returns>A positive number if D &gt; <paramref name="value"/>,
    ///  a negative number if D &lt; <paramref name="value"/>,
    ///  or zero if D = <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(double value) => ((double)this.Fraction).CompareTo(double.Clamp(value, 0, 1));

    /// <summary>
    ///  Indicates whether the source <see cref="Progress"/> object is
    ///  less than the specified fraction.
    /// </summary>
    /// <param name="p">The progress to compare.</param>
    /// <param name="value">The value to compare to.</param>
    /// <returns>Whether the value of <paramref name="p"/> is less than <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentLessThanDouble(Progress p, double value) => p.Fraction < double.Clamp(value, 0.0f, 1.0f);

    /// <summary>
    ///  Indicates whether the source <see cref="Progress"/> object is
    ///  greater than the specified fraction.
    /// </summary>
    /// <param name="p">The progress to compare.</param>
    /// <param name="value">The value to compare to.</param>
    /// <returns>Whether the value of <paramref name="p"/> is greater than <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentGreaterThanDouble(Progress p, double value) => p.Fraction > double.Clamp(value, 0.0f, 1.0f);

    /// <summary>
    ///  Indicates whether the source <see cref="Progress"/> object is
    ///  less than or equal to the specified fraction.
    /// </summary>
    /// <param name="p">The progress to compare.</param>
    /// <param name="value">The value to compare to.</param>
    /// <returns>Whether the value of <paramref name="p"/> is less than or equal to <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentAtMostDouble(Progress p, double value) => p.Fraction <= double.Clamp(value, 0.0f, 1.0f);

    /// <summary>
    ///  Indicates whether the source <see cref="Progress"/> object is
    ///  greater than or equal to the specified fraction.
    /// </summary>
    /// <param name="p">The progress to compare.</param>
    /// <param name="value">The value to compare to.</param>
    /// <returns>Whether the value of <paramref name="p"/> is greater than or equal to
    ///  <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentAtLeastDouble(Progress p, double value) => p.Fraction >= double.Clamp(value, 0.0f, 1.0f);

    /// <summary>
    ///  Indicates whether the specified fraction is
    ///  less than the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="p">The progress to compare to.</param>
    /// <returns>Whether <paramref name="value"/> is less than the value of <paramref name="p"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool DoubleLessThanPercent(double value, Progress p) => double.Clamp(value, 0, 1) < p.Fraction;

    /// <summary>
    ///  Indicates whether the specified fraction is
    ///  greater than the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="p">The progress to compare to.</param>
    /// <returns>Whether <paramref name="value"/> is greater than the value of <paramref name="p"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool DoubleGreaterThanPercent(double value, Progress p) => double.Clamp(value, 0, 1) > p.Fraction;

    /// <summary>
    ///  Indicates whether the specified fraction is
    ///  less than or equal to the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="p">The progress to compare to.</param>
    /// <returns>Whether <paramref name="value"/> is less than or equal to the value of <paramref name="p"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool DoubleAtMostPercent(double value, Progress p) => double.Clamp(value, 0, 1) <= p.Fraction;

    /// <summary>
    ///  Indicates whether the specified fraction is
    ///  greater than or equal to the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="p">The progress to compare to.</param>
    /// <returns>Whether <paramref name="value"/> is greater than or equal to the value of
    ///  <paramref name="p"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool DoubleAtLeastPercent(double value, Progress p) => double.Clamp(value, 0, 1) >= p.Fraction;

    /// <summary>
    ///  Returns a value that indicates whether the current source <see cref="Progress"/> object is
    ///  the same to the specified fraction.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <returns>Whether the current instance has the same value has <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(double value) => this.Fraction == double.Clamp(value, 0, 1);

    /// <summary>
    ///  Returns a value that indicates whether the source <see cref="Progress"/> object is
    ///  the same to the specified fraction.
    /// </summary>
    /// <param name="left">The value instance to compare.</param>
    /// <param name="value">The value to compare.</param>
    /// <returns>Whether this instance has the same value has <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentEqualsDouble(Progress left, double value) => left.Fraction == double.Clamp(value, 0, 1);

    /// <summary>
    ///  Returns a value that indicates whether the source <see cref="Progress"/> object is
    ///  unequal to the specified fraction.
    /// </summary>
    /// <param name="left">The value instance to compare.</param>
    /// <param name="value">The value to compare.</param>
    /// <returns>Whether this instance has the different value of <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool PercentNotEqualsDouble(Progress left, double value) => !(left.Fraction == double.Clamp(value, 0, 1));

    /// <summary>
    ///  Returns a value that indicates whether the specified fraction is
    ///  the same to the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="right">The value instance to compare to.</param>
    /// <returns>Whether <paramref name="value"/> has the same value as <paramref name="right"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool DoubleEqualsPercent(double value, Progress right) => double.Clamp(value, 0, 1) == right.Fraction;

    /// <summary>
    ///  Returns a value that indicates whether the specified fraction is
    ///  unequal to the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <param name="right">The value instance to compare to.</param>
    /// <returns>Whether <paramref name="value"/> has a different value from <paramref name="right"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool DoubleNotEqualsPercent(double value, Progress right) => !(double.Clamp(value, 0, 1) == right.Fraction);

    /// <summary>
    ///  Returns a value that indicates whether the current source <see cref="Progress"/> object has
    ///  the specified status.
    /// </summary>
    /// <param name="value">The status to compare.</param>
    /// <returns>Whether the current instance has the status <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(StatusCode value) => Status == value;

    /// <summary>
    ///  Returns a value that indicates whether the source <see cref="Progress"/> object has
    ///  the specified status.
    /// </summary>
    /// <param name="left">The value instance to compare.</param>
    /// <param name="value">The status to compare.</param>
    /// <returns>Whether this instance has the status <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool ProgressStatusEquals(Progress left, StatusCode value) => left.Status == value;

    /// <summary>
    ///  Returns a value that indicates whether the source <see cref="Progress"/> object has
    ///  a status other than the specified one.
    /// </summary>
    /// <param name="left">The value instance to compare.</param>
    /// <param name="value">The status to compare.</param>
    /// <returns>Whether this instance has a status other than <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool ProgressStatusNotEquals(Progress left, StatusCode value) => !(left.Status == value);

    /// <summary>
    ///  Returns a value that indicates whether the specified status is
    ///  the status of the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The status to compare.</param>
    /// <param name="right">The value instance to compare to.</param>
    /// <returns>Whether <paramref name="right"/> has the status <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool StatusEqualsProgress(StatusCode value, Progress right) => value == right.Status;

    /// <summary>
    ///  Returns a value that indicates whether the specified status differs from
    ///  the status of the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The status to compare.</param>
    /// <param name="right">The value instance to compare to.</param>
    /// <returns>Whether <paramref name="right"/> has a status other than <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool StatusNotEqualsProgress(StatusCode value, Progress right) => !(value == right.Status);

    /// <summary>
    ///  Returns a value that indicates whether the current source <see cref="Progress"/> object is
    ///  of the specified kind.
    /// </summary>
    /// <param name="value">The kind to compare.</param>
    /// <returns>Whether the current instance is of the kind <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(Mode3 value) => Kind == value;

    /// <summary>
    ///  Returns a value that indicates whether the source <see cref="Progress"/> object is
    ///  of the specified kind.
    /// </summary>
    /// <param name="left">The value instance to compare.</param>
    /// <param name="value">The kind to compare.</param>
    /// <returns>Whether this instance is of the kind <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool ProgressKindEquals(Progress left, Mode3 value) => left.Kind == value;

    /// <summary>
    ///  Returns a value that indicates whether the source <see cref="Progress"/> object is
    ///  of a kind other than the specified one.
    /// </summary>
    /// <param name="left">The value instance to compare.</param>
    /// <param name="value">The kind to compare.</param>
    /// <returns>Whether this instance is of a kind other than <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool ProgressKindNotEquals(Progress left, Mode3 value) => !(left.Kind == value);

    /// <summary>
    ///  Returns a value that indicates whether the specified kind is
    ///  the kind of the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The kind to compare.</param>
    /// <param name="right">The value instance to compare to.</param>
    /// <returns>Whether <paramref name="right"/> is of the kind <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool KindEqualsProgress(Mode3 value, Progress right) => value == right.Kind;

    /// <summary>
    ///  Returns a value that indicates whether the specified kind differs from
    ///  the kind of the source <see cref="Progress"/> object.
    /// </summary>
    /// <param name="value">The kind to compare.</param>
    /// <param name="right">The value instance to compare to.</param>
    /// <returns>Whether <paramref name="right"/> is of a kind other than <paramref name="value"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool KindNotEqualsProgress(Mode3 value, Progress right) => !(value == right.Kind);

    /// <summary>
    ///  Compares the current instance with another one, first by kind and then by value.
    /// </summary>
    /// <param name="value">The comparing instance.</param>
    /// <returns>A positive number if the current instance is greater than <paramref name="value"/>,
    ///  a negative number if it is less than <paramref name="value"/>,
    ///  or zero if both are equal.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(Progress value)
    {
        int p1 = this.Kind.CompareTo(value.Kind);
        return p1 < 0 ? -1 : p1 > 0 ? 1 : this.Fraction.CompareTo(value.Fraction);
    }

    /// <summary>
    ///  Indicates whether the value of the left instance is
    ///  less than the value of the right instance.
    /// </summary>
    /// <param name="left">The left progress value.</param>
    /// <param name="right">The right progress value.</param>
    /// <returns>Whether <paramref name="left"/> is less than <paramref name="right"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool FractionLessThan(Progress left, Progress right) => left.Fraction < right.Fraction;

    /// <summary>
    ///  Indicates whether the value of the left instance is
    ///  greater than the value of the right instance.
    /// </summary>
    /// <param name="left">The left progress value.</param>
    /// <param name="right">The right progress value.</param>
    /// <returns>Whether <paramref name="left"/> is greater than <paramref name="right"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool FractionGreaterThan(Progress left, Progress right) => left.Fraction > right.Fraction;

    /// <summary>
    ///  Indicates whether the value of the left instance is
    ///  less than or equal to the value of the right instance.
    /// </summary>
    /// <param name="left">The left progress value.</param>
    /// <param name="right">The right progress value.</param>
    /// <returns>Whether <paramref name="left"/> is less than or equal to <paramref name="right"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool FractionAtMost(Progress left, Progress right) => left.Fraction <= right.Fraction;

    /// <summary>
    ///  Indicates whether the value of the left instance is
    ///  greater than or equal to the value of the right instance.
    /// </summary>
    /// <param name="left">The left progress value.</param>
    /// <param name="right">The right progress value.</param>
    /// <returns>Whether <paramref name="left"/> is greater than or equal to <paramref name="right"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool FractionAtLeast(Progress left, Progress right) => left.Fraction >= right.Fraction;

    /// <summary>
    ///  Returns a value that indicates whether the current source <see cref="Progress"/> object has
    ///  the same value and status as another instance.
    /// </summary>
    /// <param name="value">The value to compare.</param>
    /// <returns>Whether the two instance has the same value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(Progress value) => this.Fraction == value.Fraction && Status == value.Status;

    /// <summary>
    ///  Returns a value that indicates whether two <see cref="Progress"/> objects have the same value.
    /// </summary>
    /// <param name="left">The left instance to compare.</param>
    /// <param name="right">The right value to compare.</param>
    /// <returns>Whether the two instances have the same value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool FractionEquals(Progress left, Progress right) => left.Fraction == right.Fraction;

    /// <summary>
    ///  Returns a value that indicates whether two <see cref="Progress"/> objects have different values.
    /// </summary>
    /// <param name="left">The left instance to compare.</param>
    /// <param name="right">The right value to compare.</param>
    /// <returns>Whether the two instances have the different value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool FractionNotEquals(Progress left, Progress right) => !(left.Fraction == right.Fraction);

    /// <summary>
    ///  Returns a value that indicates whether the specified object is equal to the current one.
    /// </summary>
    /// <param name="obj">An object to compare with this instance.</param>
    /// <returns><see langword="true"/> if the object is the same as the current one; otherwise,
    ///  <see langword="false"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        return obj is Progress x && this.Fraction == x.Fraction && Status == x.Status && StartedAt == x.StartedAt;
    }

    /// <summary>
    ///  Returns the hash code for this instance.
    /// </summary>
    /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
        return HashCode.Combine(Kind, this.Fraction);
    }

    /// <summary>
    ///  Converts progress value to byte value.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>The percentage of <paramref name="value"/> as a <see cref="byte"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte ToByte(Progress value) => (byte)float.Round(value.Fraction * 100.0f, MidpointRounding.AwayFromZero);

    /// <summary>
    ///  Converts byte percentage to progress value.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>An instance of <see cref="Progress"/> with the status <see cref="StatusCode.Normal"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Progress FromByte(byte value) => new(value);

    /// <summary>
    ///  Converts progress value to <see cref="int"/> value.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>The percentage of <paramref name="value"/> as an <see cref="int"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ToInt(Progress value) => (int)float.Round(value.Fraction * 100.0f, MidpointRounding.AwayFromZero);

    /// <summary>
    ///  Converts <see cref="int"/> percentage to progress value.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>An instance of <see cref="Progress"/> with the status <see cref="StatusCode.Normal"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Progress FromInt(int value) => new(value);

    /// <summary>
    ///  Converts progress value to double-precision value.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>The value of <paramref name="value"/> as a <see cref="double"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double ToDouble(Progress value) => value.Fraction;

    /// <summary>
    ///  Converts double-precision value to progress value.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>An instance of <see cref="Progress"/> with the status <see cref="StatusCode.Normal"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Progress FromDouble(double value) => new((float)value);

    /// <summary>
    ///  Converts progress value to single-precision value.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>The value of <paramref name="value"/> as a <see cref="float"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float ToFloat(Progress value) => value.Fraction;

    /// <summary>
    ///  Converts single-precision value to progress value.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>An instance of <see cref="Progress"/> with the status <see cref="StatusCode.Normal"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Progress FromFloat(float value) => new(value);

    /// <summary>
    ///  Gets the status of the progress.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>The status of the progress.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static StatusCode StatusOf(Progress value) => value.Status;

    /// <summary>
    ///  Gets the kind of the progress.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>The kind of the progress.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Mode3 KindOf(Progress value) => value.Kind;

    /// <summary>
    ///  Creates a new instance whose value is raised by one percent, keeping the status and the timestamp.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>A new instance with the raised value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Progress Nudge(Progress value) => new(value.Fraction + 0.01f, value.Status, value.StartedAt);

    #endregion
}
/// <summary>
///  Represents a pair of objects.
/// </summary>
public readonly record struct ObjectPair : IAddressable, IDisplayable, IDefaultProvider<ObjectPair>
{
    private static readonly ObjectPair empty;
    private readonly object first;
    private readonly object second;

    /// <summary>
    ///  Returns the empty pair.
    /// </summary>
    /// <returns>The default pair.</returns>
    public static ObjectPair GetEmpty() => empty;

    static ObjectPair IDefaultProvider<ObjectPair>.Default => GetEmpty();

    /// <summary>
    ///  Initializes a new pair from the specified objects.
    /// </summary>
    /// <param name="first">The first object.</param>
    /// <param name="second">The second object.</param>
    public ObjectPair(object first, object? second = null)
    {
        this.first = first;
        this.second = second!;
    }

    /// <summary>
    ///  Gets the first object.
    /// </summary>
    public object First => this.first;

    /// <summary>
    ///  Gets the second object.
    /// </summary>
    public object Second => this.second;

    /// <summary>
    ///  Gets whether the first object is set.
    /// </summary>
    public bool HasFirst => !(First == null);

    public static bool NotEqual(ObjectPair left, ObjectPair right) => !AreEqual(left, right);

    public static bool AreEqual(ObjectPair left, ObjectPair right) => left.Equals(right);
}
