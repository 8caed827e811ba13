/*
 * Pairs an optional exception-to-text formatter with a separator for joining several exceptions
 * into one string, and offers static presets for common layouts.
 */
using System;

public readonly struct ExceptionFormat
{
    private readonly Func<Exception, string>? _formatter;
    private readonly string? _separator;

    public ExceptionFormat(Func<Exception, string>? formatter, string? separator = "\r\n")
    {
        _formatter = formatter;
        _separator = separator;
    }

    /// <summary>
    /// A default instance has a null separator, so it falls back to CRLF.
    /// </summary>
    public string Separator => _separator ?? "\r\n";

    /// <summary>
    /// With no formatter, as in Default, Exception.ToString is used.
    /// </summary>
    public string Format(Exception exception) => _formatter?.Invoke(exception) ?? exception.ToString();
    
    
    public static readonly ExceptionFormat Default = default;
    
    public static readonly ExceptionFormat MessageOnly = new (static exception => exception.Message, " ");
    
    public static readonly ExceptionFormat StackTraceOnly = new (static exception => exception.StackTrace!, "\r\n");
    
    /// <summary>
    /// Full and Detailed pass no separator, so they get the CRLF default of the constructor
    /// parameter.
    /// </summary>
    public static readonly ExceptionFormat Full = new (static exception => $"{exception.GetType().FullName}\r\n{exception.Message}\r\n{exception.StackTrace}");
    
    public static readonly ExceptionFormat Detailed = new (static exception => $"{exception.GetType().FullName}\r\n{exception.Message}\r\n{exception.Source}\r\n"
                                                       + $"{exception.TargetSite?.ToString()}\r\n{exception.StackTrace}");
}
