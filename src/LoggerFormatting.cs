/*
 * Configures ZLogger text output and registers logger providers. ConfigureFormatter turns the
 * chosen ViewOptions flags into a prefix template in a fixed field order, with separators between
 * fields and a closing CRLF. It then installs either an exception formatter or one that writes
 * nothing. Each AddZLoggerProvider method registers a singleton provider whose settings a caller
 * callback fills in when the container first resolves it. The two small mappers convert enum
 * values.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Utf8StringInterpolation;
using ZLogger;
using ZLogger.Formatters;

public static class LoggerFormatting
{
    /// <summary>
    /// Any value other than these five falls back to FileFormat.log.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static FileFormat ToStorageKind(this Priority2 io) =>
        io switch
        {
            Priority2.csv => FileFormat.csv,
            Priority2.json => FileFormat.json,
            Priority2.xml => FileFormat.xml,
            Priority2.sqlite => FileFormat.sqlite,
            Priority2.bin => FileFormat.bin,
            _ => FileFormat.log
        };

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IncludeProperties GetIncludeProperties(this ViewOptions options)
    {
        // Keeps only the low 12 bits through the 0xFFF mask before reinterpreting them, so flags
        // in bits 12 to 15 never reach IncludeProperties.
        return (IncludeProperties)((short)options & 0xFFF);
    }

    public static void ConfigureFormatter(this PlainTextZLoggerFormatter formatter, ViewOptions get, string ring = "O", string split = "\t")
    {
        var sep = split;
        // Only these five flags shape the prefix, and the exception flag is handled separately
        // below.
        var props = get & (ViewOptions.Timestamp | ViewOptions.LogLevel | ViewOptions.CategoryName | ViewOptions.EventIdValue | ViewOptions.EventIdName);

        // set MessageTemplateFormatter
        if (((short)props) > 0)
        {
            var fmt = 0;
            var len = 0;
            // Array order sets the output order: level, timestamp, category, event name, event id.
            // This holds whatever the flag bit values are. The second item is the format string
            // for that field, and ring gives the timestamp format, "O" by default.
            var f1 = new (ViewOptions def, string? on)[]
            {
                (ViewOptions.LogLevel, $"{{0}}{sep}"),

                (ViewOptions.Timestamp, ring),

                (ViewOptions.CategoryName, null),

                (ViewOptions.EventIdName, null),

                (ViewOptions.EventIdValue, "")
            };

            // prefab
            var tempOn = new List<Action<MessageTemplateHandler>>(f1.Length * 2);
            var pLg = (ViewOptions)0;

            foreach (var z in f1)
            {
                if ((props & z.def) == 0)
                {
                    continue;
                }

                // Each selected field adds one placeholder whose argument index is log2 of its
                // flag bit. Flag bit positions must therefore match the argument order Timestamp,
                // LogLevel, Category, EventId.Id, EventId.Name passed to Format below. For
                // example, a flag value of 4 reads argument 2, the category.
                tempOn.Add(AppendFlag);
                fmt++;
                pLg |= z.def;

                // A separator follows a field only while a selected flag is still unvisited, so
                // the last field gets none. With level and timestamp selected, level is followed
                // by sep and timestamp is not.
                if ((pLg & props) != props)
                {
                    tempOn.Add(handler => handler.AppendLiteral(sep));
                    len += sep.Length;
                }
                continue;

                // single arg method
                void AppendFlag(MessageTemplateHandler handler) => handler.AppendFormatted(int.Log2((int)(short)z.def), 0, z.on);
            }

            // len counts only literal characters, meaning the separators plus these 2, and fmt
            // counts placeholders. Both size the handler before the queued actions run in order.
            tempOn.Add(self => self.AppendLiteral("\r\n"));
            len += 2;

            var template = new MessageTemplateHandler(len, fmt);

            foreach (var on in tempOn)
            {
                on(template);
            }

            // The template is built once, and per entry the delegate only supplies the five
            // arguments in bit order.
            formatter.SetPrefixFormatter(template, (in MessageTemplate tpl, in LogInfo logInfo) =>
                tpl.Format(logInfo.Timestamp, logInfo.LogLevel, logInfo.Category, logInfo.EventId.Id, logInfo.EventId.Name));
        }

        // set exception
        if ((get & ViewOptions.Exception) != 0)
        {
            // exception
            formatter.SetExceptionFormatter(static (writer, exception) =>
            {
                var target = writer;
                // Writes a line break, a banner line, then the exception's type name, a colon and
                // its message. The stack trace and inner exceptions are not written.
                var builder = new Utf8StringWriter<IBufferWriter<byte>>(4, 3, writer);
                builder.AppendFormatted("\r\n");
                builder.AppendLiteral("Message/Stack: ############### Exception ###############\r\n");
                builder.AppendFormatted(exception.GetType().Name);
                builder.AppendLiteral(":");
                builder.AppendFormatted(exception.Message);
                Utf8String.Format(target, ref builder);
            });
        }
        else
            formatter.SetExceptionFormatter(static (_, _) => { });
    }

    public static ILoggingBuilder AddZLoggerProvider(this ILoggingBuilder builder, Action<CategoryFilterSettings, IServiceProvider> configure)
    {
        // The settings callback runs inside the factory, so it runs once, at first resolution, and
        // can read other registered services.
        builder.Services.AddSingleton<ILoggerProvider, FilteredNullLoggerProvider>(provider =>
        {
            var settings = new CategoryFilterSettings();
            configure(settings, provider);
            return new FilteredNullLoggerProvider(settings);
        });
        return builder;
    }

    public static ILoggingBuilder AddZLoggerProviderWith(this ILoggingBuilder builder, Action<OptionsSource<RollingFileLoggerOptions>, IServiceProvider> configure)
    {
        builder.Services.AddSingleton<ILoggerProvider, RollingCategoryFileLoggerProvider>(provider =>
        {
            var settings = new OptionsSource<RollingFileLoggerOptions>();
            configure(settings, provider);
            return new RollingCategoryFileLoggerProvider(settings);
        });
        return builder;
    }
}
