/*
 * Holds the state of a partial buffer-source struct: four nested block fields and two unsigned
 * counters.
 */
using System.Runtime.CompilerServices;

namespace ColorPickerPro;
#pragma warning disable CS9191

public partial struct BlockSet : IBufferSource
{
    BlockSet.Block128 header;
    BlockSet.Block64 body;
    BlockSet.Block16Extra footer;
    BlockSet.Block16 trailer;
    uint position;
    uint length;
}
