using System;

/// <summary>
/// A block of native memory: its start, its length in bytes and whether it may be written; disposing it releases
/// what the derived buffer holds (see <see cref="NativeBuffer2"/>).
/// </summary>
public abstract unsafe class NativeBuffer : IDisposable
{
    private readonly void* pointer;
    private readonly long byteLength;
    private readonly bool isReadOnly;
    private bool disposed;

    protected NativeBuffer(void* pointer, long byteLength, bool isReadOnly = false)
    {
        this.pointer = pointer;
        this.byteLength = byteLength;
        this.isReadOnly = isReadOnly;
    }

    public void* Ptr => pointer;

    public byte* BytePointer => (byte*)pointer;

    public nint Address => (nint)pointer;

    public long ByteLength => byteLength;

    public nuint Length => (nuint)byteLength;

    public bool IsReadOnly => isReadOnly;

    public bool IsEmpty => pointer == null || byteLength <= 0;

    protected virtual void DisposeManaged(bool disposing)
    {
    }

    public void Dispose()
    {
        if (disposed)
            return;
        disposed = true;
        DisposeManaged(true);
        GC.SuppressFinalize(this);
    }

    public override bool Equals(object? obj) => obj is NativeBuffer other && Address == other.Address && ByteLength == other.ByteLength;

    public override int GetHashCode() => HashCode.Combine(Address, ByteLength);
}
