/*
 * Decouples logging callers from stream I/O. Post queues each entry on a channel that many threads
 * may write to, and one background task reads the channel, filters entries by level, formats each
 * as UTF-8 into a buffer writer, adds a line break when the formatter asks for one, and flushes
 * after each batch. The options decide whether the queue is bounded and what happens when it
 * fills. DisposeAsync completes the channel, waits for the loop to drain, and then disposes the
 * underlying stream.
 */
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Channels;
using Microsoft.Extensions.Logging;
using ZLogger;

/// <summary>
/// Queues log entries on a channel and writes them to a stream on a background task.
/// </summary>
public sealed class ChannelLogProcessor : IAsyncLogProcessor, IAsyncDisposable
{
    readonly byte[] newLine;
    readonly bool isTwoByteNewLine;
    readonly byte newLine1;
    readonly byte newLine2;
    readonly Func<Stream> streamFactory;
    readonly StreamBufferWriter writer;
    readonly Channel<IZLoggerEntry> channel;
    readonly Task writeLoop;
    readonly ZLoggerOptions options;
    readonly Func<LogLevel, bool>? levelFilter;
    readonly IZLoggerFormatter formatter;

    public ChannelLogProcessor(Func<Stream> streamFactory, ZLoggerOptions options, Func<LogLevel, bool>? levelFilter = null, IZLoggerFormatter? formatter = null)
    {
        // The line break is encoded once and its bytes are cached, so the write loop can store
        // them into the buffer without encoding text for each entry.
        newLine = Encoding.UTF8.GetBytes("\r\n");
        if (newLine.Length == 1)
        {
            newLine1 = newLine[0];
            newLine2 = 0;
            isTwoByteNewLine = false;
        }
        else
        {
            newLine1 = newLine[0];
            newLine2 = newLine[1];
            isTwoByteNewLine = true;
        }

        this.options = options;
        this.streamFactory = streamFactory;
        this.levelFilter = levelFilter;

        // Grow never caps the queue. Block and Drop cap it at BackgroundBufferCapacity: Block
        // makes writers wait, and Drop discards the new entry. SingleReader is set because only
        // WriteLoop reads. Any other mode throws.
        channel = this.options.FullMode switch
        {
            BackgroundBufferFullMode.Grow => Channel.CreateUnbounded<IZLoggerEntry>(new UnboundedChannelOptions
            {
                AllowSynchronousContinuations = false,
                SingleWriter = false,
                SingleReader = true,
            }),
            BackgroundBufferFullMode.Block => Channel.CreateBounded<IZLoggerEntry>(new BoundedChannelOptions(options.BackgroundBufferCapacity)
            {
                AllowSynchronousContinuations = false,
                SingleWriter = false,
                SingleReader = true,
                FullMode = BoundedChannelFullMode.Wait,
            }),
            BackgroundBufferFullMode.Drop => Channel.CreateBounded<IZLoggerEntry>(new BoundedChannelOptions(options.BackgroundBufferCapacity)
            {
                AllowSynchronousContinuations = false,
                SingleWriter = false,
                SingleReader = true,
                FullMode = BoundedChannelFullMode.DropWrite,
            }),
            _ => throw new ArgumentOutOfRangeException(),
        };

        writer = new StreamBufferWriter(this.streamFactory);
        this.formatter = formatter ?? this.options.CreateFormatter();
        // The loop starts last because it reads writer and formatter, which must already be
        // assigned.
        writeLoop = Task.Run(WriteLoop);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Post(IZLoggerEntry entry)
    {
        // In Block mode a full channel makes TryWrite return false, and the caller falls back to
        // waiting. In Drop mode the channel discards the entry itself, so no fallback is needed.
        if (!channel.Writer.TryWrite(entry) && options.FullMode == BackgroundBufferFullMode.Block)
        {
            WriteBlocking(entry);
        }
    }

    void WriteBlocking(IZLoggerEntry entry)
    {
        // Blocks the calling thread until the background loop frees space.
        channel.Writer.WriteAsync(entry).AsTask().Wait();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    void AppendLineBreak(StreamBufferWriter bufferWriter)
    {
        // If a buffer and offset are available, the bytes are stored there directly. Otherwise a
        // span sized for the line break is requested and the cached bytes are copied into it.
        if (bufferWriter.TryGetBuffer(out var buffer, out var offset))
        {
            if (isTwoByteNewLine)
            {
                buffer[offset] = newLine1;
                buffer[offset + 1] = newLine2;
                bufferWriter.Advance(2);
                return;
            }

            buffer[offset] = newLine1;
            bufferWriter.Advance(1);
            return;
        }

        var span = bufferWriter.GetSpan(newLine.Length);
        newLine.CopyTo(span);
        bufferWriter.Advance(2);
    }

    async Task WriteLoop()
    {
        var bufferWriter = writer;
        var entryFormatter = formatter;
        var withLineBreak = entryFormatter.WithLineBreak;
        var hasFilter = levelFilter != null;
        var reader = channel.Reader;

        // Returns false only after Complete has been called and the queue is empty, which ends the
        // loop and lets DisposeAsync finish.
        while (await reader.WaitToReadAsync().ConfigureAwait(false))
        {
            try
            {
                // Everything queued at this moment is written before a single flush, so a burst of
                // entries costs one flush.
                while (reader.TryRead(out var entry))
                {
                    if (hasFilter && !levelFilter!.Invoke(entry.LogInfo.LogLevel))
                    {
                        continue;
                    }

                    try
                    {
                        entry.FormatUtf8(bufferWriter, entryFormatter);
                    }
                    finally
                    {
                        // The entry is returned even if formatting throws.
                        entry.Return();
                    }

                    if (withLineBreak)
                    {
                        AppendLineBreak(bufferWriter);
                    }
                }

                bufferWriter.FlushBuffer();
            }
            catch (Exception ex)
            {
                // Errors are reported and the outer loop keeps running, so one failing entry does
                // not stop logging. Exceptions thrown by the error callback are ignored.
                try
                {
                    options.InternalErrorLogger?.Invoke(ex);
                }
                catch
                {
                }
            }
        }
    }

    public async ValueTask DisposeAsync()
    {
        try
        {
            // The channel is completed first so the loop drains and exits. Queued entries are
            // therefore written before the finally block disposes the stream.
            channel.Writer.Complete();
            await writeLoop.ConfigureAwait(false);
        }
        finally
        {
            writer?.UnderlyingStream?.Dispose();
        }
    }
}
