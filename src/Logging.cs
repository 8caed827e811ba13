/*
 * Provides a logger base that forwards every call to a factory-created logger, and an immutable
 * value type holding three log levels. The value type picks a level by category prefix and
 * registers matching provider filters. A lazily created logger built over the null logger factory
 * comes last.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System.Runtime.CompilerServices;
using System.Text;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

#pragma warning disable CA1825, CA1859

// ReSharper disable once CheckNamespace

public abstract class LoggerBase2<TSelf>(ILoggerFactory factory, string name)
    : ILogger, IFootered, IDefaultable<string> where TSelf : LoggerBase2<TSelf>
{
    protected readonly ILoggerFactory loggerFactory = factory;
    protected readonly string categoryName = name;

    /// <summary>
    /// This field is mutable and visible to derived types and the assembly, so the forwarding
    /// members reach it through null-conditional calls.
    /// </summary>
    protected internal ILogger logger = factory.CreateLogger(name);

    /// <summary>
    /// With a null inner logger, Log does nothing, IsEnabled reports false and BeginScope returns
    /// null.
    /// </summary>
    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state,
        Exception? ex, Func<TState, Exception?, string> formatter) => logger?.Log(logLevel, eventId, state, ex, formatter);
    public bool IsEnabled(LogLevel logLevel) => logger?.IsEnabled(logLevel) ?? false;
    public IDisposable? BeginScope<TState>(TState state) where TState : notnull => logger?.BeginScope(state);
}

/// <summary>
/// The main level defaults to None, which disables that part of the set.
/// </summary>
public readonly struct LevelSet(LogLevel global,
    LogLevel library, LogLevel main = LogLevel.None) : ICommandLifecycle, IEquatable<LevelSet>
{
    private readonly LogLevel _global = global;
    private readonly LogLevel _library = library;
    private readonly LogLevel _main = main;

    public LogLevel DefaultLevel    => _global;
    public LogLevel FilterLevel     => _library;
    public LogLevel FallbackLevel   => _main;
    /// <summary>
    /// LogLevel.None is the highest level, so a level below None is enabled. For example, (None,
    /// Warning) has AnyEnabled true but IsDefaultEnabled false, because IsDefaultEnabled leaves the
    /// library level out.
    /// </summary>
    public bool AnyEnabled          => _global < LogLevel.None || _library < LogLevel.None || _main < LogLevel.None;
    public bool IsDefaultEnabled    => _global < LogLevel.None || _main < LogLevel.None;
    /// <summary>
    /// Because || and &amp;&amp; short-circuit, the callback runs only when the global and main
    /// levels are both None and the library level is enabled.
    /// </summary>
    public bool IsEnabled(Func<bool> fn) => IsDefaultEnabled || (_library < LogLevel.None && fn());

    /// <summary>
    /// Adds three filters for TProvider: two for decoded category prefixes, plus one with a null
    /// category, which the logging library applies to categories that no prefix rule matches.
    /// </summary>
    public void AddFilters<TProvider>(ILoggingBuilder builder) where TProvider : ILoggerProvider
    {
        builder.AddFilter<TProvider>(Decoder2.Decode(""), DefaultLevel);
        builder.AddFilter<TProvider>(Decoder2.Decode(""), FilterLevel);
        builder.AddFilter<TProvider>(null, FallbackLevel);

    }

    /// <summary>
    /// Prefixes are tested in order and the first match wins. libraryFlag is cleared first, so
    /// every path assigns it, and it becomes true only for the second prefix.
    /// </summary>
    public LogLevel GetLevel(string category, out bool libraryFlag)
    {
        libraryFlag = false;
        if (StringHelpers.StartsWithOrdinal(category, Decoder2.Decode(""))) return DefaultLevel;
        if (StringHelpers.StartsWithOrdinal(category, Decoder2.Decode(""))) {libraryFlag = true; return FilterLevel;}
        return FallbackLevel;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static LevelSet FromLevel(LogLevel ll) => new(ll, ll, ll);

    /// <summary>
    /// True only when all three levels equal level. For FromLevel(Information), the check against
    /// Information is true and the check against Debug is false.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AllEqual(LevelSet @this, LogLevel level) =>
        @this.DefaultLevel is var global &&
        global == @this.FilterLevel &&
        global == @this.FallbackLevel &&
        @this.FallbackLevel == level;

    /// <summary>
    /// The exact negation of AllEqual, written out by De Morgan's rule.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AnyDifferent(LevelSet @this, LogLevel level) =>
        @this.DefaultLevel != @this.FilterLevel ||
        @this.DefaultLevel != @this.FallbackLevel ||
        !(@this.FallbackLevel == level);

    /// <summary>
    /// AppendingSelf always returns true, so the text always ends with a space before the closing
    /// brace, as in "LevelSet { DefaultLevel = Information, ... IsDefaultEnabled = True }".
    /// </summary>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append($"{nameof(LevelSet)} {{ ");
        if (AppendingSelf(sb)) sb.Append(' ');
        sb.Append('}');

        return sb.ToString();
    }

    private bool AppendingSelf(StringBuilder sb)
    {
        sb.Append($"{nameof(DefaultLevel)} = ");
        sb.Append(DefaultLevel.ToString());
        sb.Append(", ");
        sb.Append($"{nameof(FilterLevel)} = ");
        sb.Append(FilterLevel.ToString());
        sb.Append(", ");
        sb.Append($"{nameof(FallbackLevel)} = ");
        sb.Append(FallbackLevel.ToString());
        sb.Append(", ");
        sb.Append($"{nameof(AnyEnabled)} = ");
        sb.Append(AnyEnabled.ToString());
        sb.Append(", ");
        sb.Append($"{nameof(IsDefaultEnabled)} = ");
        sb.Append(IsDefaultEnabled.ToString());

        return true;
    }

    public static bool operator !=(LevelSet first, LevelSet second) => !(first == second);
    public static bool operator ==(LevelSet first, LevelSet second) => first.Equals(second);
    /// <summary>
    /// Combines the three levels in field order, so equal sets hash equally, as Equals requires.
    /// </summary>
    public override int GetHashCode() =>
        (EqualityComparer<LogLevel>.Default.GetHashCode(_global) * -1521134295 +
            EqualityComparer<LogLevel>.Default.GetHashCode(_library)) * -1521134295 +
        EqualityComparer<LogLevel>.Default.GetHashCode(_main);
    public override bool Equals(object? obj) => obj is LevelSet other && Equals(other);
    public bool Equals(LevelSet other) => _global == other._global && _library == other._library && _main == other._main;
}

public class NullCategoryLogger(ILoggerFactory factory)
    : LoggerBase2<NullCategoryLogger>(factory, Decoder2.Decode("")), ILicenseHost
{
    /// <summary>
    /// Created on first use of Instance and reused afterwards.
    /// </summary>
    private static NullCategoryLogger? _instance;

    internal static NullCategoryLogger Instance => _instance ??= new NullCategoryLogger(NullLoggerFactory.Instance);
}
