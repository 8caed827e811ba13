/// <summary>
/// A write-only stream over a series of log files: it moves on to a new file when the time window of the current one
/// ends, or when a write would take the current one past the size limit.
/// </summary>
/// <remarks>
/// The file name comes from the resolver, given the start of the time window (or the time the file is opened, when
/// there is no window) and the index of the file within the window. A zero interval, or <see cref="ExpirationSpan.Forever"/>,
/// never rolls by time; a size limit of zero or less never rolls by size.
/// </remarks>
public sealed class TimeWindowFileProvider : Stream
{
    readonly Func<DateTime, int, FilePath> resolver;
    readonly FileOpenOptions opener;
    readonly ExpirationSpan interval;
    readonly long sizeLimit;
    readonly TimeProvider timeProvider;
    readonly FileShare share;
    readonly bool timed;

    FileStream? current;
    DateTime windowStart;
    DateTime windowEnd;
    int index;

    public TimeWindowFileProvider(Func<DateTime, int, FilePath> resolver, FileOpenOptions opener, ExpirationSpan interval, ByteSize sizeLimit, TimeProvider? timeProvider, bool shared)
    {
        this.resolver = resolver;
        this.opener = opener;
        this.interval = interval;
        this.sizeLimit = sizeLimit.Bytes;
        this.timeProvider = timeProvider ?? TimeProvider.System;
        share = shared ? opener.Share | FileShare.ReadWrite : opener.Share;
        timed = !interval.IsZero && !interval.Equals(ExpirationSpan.Forever);
    }

    public override bool CanRead => false;
    public override bool CanSeek => false;
    public override bool CanWrite => true;
    public override long Length => current?.Length ?? 0;
    public override long Position { get => Length; set => throw new NotSupportedException(); }

    public override void Write(byte[] buffer, int offset, int count) => Write(buffer.AsSpan(offset, count));

    public override void Write(ReadOnlySpan<byte> buffer)
    {
        DateTime now = timeProvider.GetLocalNow().DateTime;
        if (current == null || timed && now >= windowEnd)
            OpenWindow(now);
        else if (sizeLimit > 0 && current.Length > 0 && current.Length + buffer.Length > sizeLimit)
            OpenNext(index + 1);
        current!.Write(buffer);
    }

    public override void Flush() => current?.Flush();

    public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
    public override void SetLength(long value) => throw new NotSupportedException();

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            current?.Dispose();
            current = null;
        }
        base.Dispose(disposing);
    }

    void OpenWindow(DateTime now)
    {
        windowStart = timed ? interval.Add(now) : now;
        windowEnd = timed ? interval.Subtract(now) : DateTime.MaxValue;
        if (windowEnd <= now)
            windowEnd = now + interval.Duration;
        OpenNext(0);
    }

    void OpenNext(int next)
    {
        current?.Dispose();
        current = null;
        for (index = next; ; index++)
        {
            string path = FilePath.ToStringOrEmpty(resolver(windowStart, index));
            // A file of an earlier run that is already full is passed over when appending.
            if (sizeLimit > 0 && opener.Mode == FileMode.Append && File.Exists(path) && new FileInfo(path).Length >= sizeLimit)
                continue;
            current = opener.Open(path, share);
            return;
        }
    }
}
