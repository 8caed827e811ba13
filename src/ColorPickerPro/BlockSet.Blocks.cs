using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ColorPickerPro;

/// <summary>
/// Bytes held inline in four blocks (header, body, footer, trailer, read in that order), of which the first
/// <see cref="length"/> are data; <see cref="position"/> is where the next read starts.
/// </summary>
public partial struct BlockSet
{
    [InlineArray(128)]
    internal struct Block128 { private byte element; }

    [InlineArray(64)]
    internal struct Block64 { private byte element; }

    [InlineArray(16)]
    internal struct Block16Extra { private byte element; }

    [InlineArray(16)]
    internal struct Block16 { private byte element; }

    [UnscopedRef]
    private ReadOnlySpan<byte> Block(int index) => index switch
    {
        0 => header,
        1 => body,
        2 => footer,
        _ => trailer,
    };

    /// <summary>Copies the unread data into <paramref name="buffer"/>, as much as fits; false when none is left.</summary>
    public bool TryRead(Span<byte> buffer, out int written)
    {
        written = 0;
        int offset = 0;
        for (int i = 0; i < 4 && written < buffer.Length && position < length; i++)
        {
            var block = Block(i);
            int end = Math.Min(offset + block.Length, (int)length);
            if ((int)position < end)
            {
                int count = Math.Min(end - (int)position, buffer.Length - written);
                block.Slice((int)position - offset, count).CopyTo(buffer.Slice(written));
                written += count;
                position += (uint)count;
            }
            offset += block.Length;
        }
        return written > 0;
    }

    /// <summary>Fills <paramref name="buffer"/> with the unread data, as far as it goes.</summary>
    public void Fill<T>(Span<T> buffer) where T : struct => TryRead(MemoryMarshal.AsBytes(buffer), out _);
}
