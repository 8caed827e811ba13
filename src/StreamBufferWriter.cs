using System.Buffers;

/// <summary>
/// Buffers the bytes written to it and writes them to a stream, which is created on the first flush.
/// </summary>
public sealed class StreamBufferWriter : IBufferWriter<byte>
{
    readonly Func<Stream> streamFactory;
    byte[] buffer = new byte[65536];
    int written;

    public StreamBufferWriter(Func<Stream> streamFactory)
    {
        this.streamFactory = streamFactory;
    }

    /// <summary>The stream written to, or null before the first flush.</summary>
    public Stream? UnderlyingStream { get; private set; }

    public void Advance(int count) => written += count;

    public Memory<byte> GetMemory(int sizeHint = 0)
    {
        Ensure(sizeHint);
        return buffer.AsMemory(written);
    }

    public Span<byte> GetSpan(int sizeHint = 0)
    {
        Ensure(sizeHint);
        return buffer.AsSpan(written);
    }

    /// <summary>Gets the buffer and the offset to write at, when two more bytes fit in it.</summary>
    public bool TryGetBuffer(out byte[] buffer, out int offset)
    {
        buffer = this.buffer;
        offset = written;
        return buffer.Length - written >= 2;
    }

    /// <summary>Writes the buffered bytes to the stream and flushes it.</summary>
    public void FlushBuffer()
    {
        if (written == 0)
            return;
        try
        {
            var stream = UnderlyingStream ??= streamFactory();
            stream.Write(buffer, 0, written);
            stream.Flush();
        }
        finally
        {
            written = 0;
        }
    }

    void Ensure(int sizeHint)
    {
        if (sizeHint < 1)
            sizeHint = 1;
        if (buffer.Length - written < sizeHint)
            Array.Resize(ref buffer, Math.Max(buffer.Length * 2, written + sizeHint));
    }
}
