using System;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics.X86;

#pragma warning disable CA1814, CA1819, S125, S3878, S1134, S5443

static public class MachineIdentity
{

    static Uint128Value? cachedMachineId;

    public static unsafe Uint128Value MachineId
    {
        get
        {
            return cachedMachineId ??= ComputeMachineId();

            Uint128Value ComputeMachineId()
            {
                ulong* words = stackalloc ulong[8];

                bool hasCpuId = false;

                (int Eax, int Ebx, int Ecx, int Edx) cpuInfo = default;

                try
                {
                    if (hasCpuId = X86Base.IsSupported)
                    {
                        cpuInfo = X86Base.CpuId(1, 0);
                    }
                }
                catch { hasCpuId = false; }

                *words = ((ulong)(uint)cpuInfo.Eax << 32 | 0xFF00FF00ul) ^ 10449094082261608440ul;
                words[1] = ((ulong)(uint)cpuInfo.Edx << 32 | 0xFF00FF00ul) ^ 14255836725258658740ul;

                bool hasBufferId = false;


                ulong bufferFallbackLow = 619146773408244465ul, bufferFallbackHigh = 17935821660630483601ul;
                try
                {
                    var buffer = SharedBuffer.Instance;
                    var bufferId = buffer.Id;
                    ulong* idWords = (ulong*)&bufferId;

                    Span<ulong> locationHash = !StringHelpers.IsNullOrEmptyText(buffer.Location)
                        ? SpanCast.jws<ulong>(HashFunctions.ComputeHashFromString(buffer.Location, StatusCode2.XxHash128, new MaybeValue<TextEncoding>(TextEncoding.AsciiDefault), 0).AsSpan())
                        : [bufferFallbackLow, bufferFallbackHigh];

                    ulong idLow = *idWords, idHigh = idWords[1];
                    words[2] = idLow ^ locationHash[0];
                    words[3] = idHigh ^ locationHash[1];

                    hasBufferId =
                        StringHelpers.HasText(buffer.Location) ||
                        (idLow != 0 || idHigh != 0) &&
                        !(idLow == ulong.MaxValue && idHigh == ulong.MaxValue);
                }
                catch
                {
                    words[2] = bufferFallbackLow;
                    words[3] = bufferFallbackHigh;
                }

                bool hasSystemInfo = false;
                ulong systemFallbackLow = 10449094082261608440ul, systemFallbackHigh = 17935821660630483601ul;
                try
                {
                    var fileRecord = FileRecordReader.OpenFileRecord(DirectoryEntry.FromText(Environment.SystemDirectory));
                    string comment = fileRecord?.Comment;
                    string author = fileRecord?.Author;

                    Span<ulong> commentHash = !StringHelpers.IsNullOrEmptyText(comment)
                        ? SpanCast.jws<ulong>(HashFunctions.ComputeHashFromString(comment, StatusCode2.XxHash128, new MaybeValue<TextEncoding>(TextEncoding.AsciiDefault), 0).AsSpan())
                        : [systemFallbackLow, 14255836725258658740ul];

                    Span<ulong> authorHash = !StringHelpers.IsNullOrEmptyText(author)
                        ? SpanCast.jws<ulong>(HashFunctions.ComputeHashFromString(author, StatusCode2.XxHash128, new MaybeValue<TextEncoding>(TextEncoding.AsciiDefault), 0).AsSpan())
                        : [619146773408244465ul, systemFallbackHigh];

                    words[4] = commentHash[0] ^ authorHash[0];
                    words[5] = commentHash[1] ^ authorHash[1];

                    hasSystemInfo = StringHelpers.HasText(comment) || StringHelpers.HasText(author);
                }
                catch
                {
                    words[4] = systemFallbackLow;
                    words[5] = systemFallbackHigh;
                }

                words[6] = 11066757161203074312ul;
                words[7] = 4413018823563780388ul;

                if (hasCpuId)
                {
                    *words |= 0b1ul;
                    words[1] |= 0b1ul;
                }
                else
                {
                    *words &= 0xFFFF_FFFF_FFFF_FFFEul;
                    words[1] &= 0xFFFF_FFFF_FFFF_FFFEul;
                }

                if (hasBufferId)
                {
                    words[2] |= 0b1ul;
                    words[3] |= 0b1ul;
                }
                else
                {
                    words[2] &= 0xFFFF_FFFF_FFFF_FFFEul;
                    words[3] &= 0xFFFF_FFFF_FFFF_FFFEul;
                }

                if (hasSystemInfo)
                {
                    words[4] |= 0b1ul;
                    words[5] |= 0b1ul;
                }
                else
                {
                    words[4] &= 0xFFFF_FFFF_FFFF_FFFEul;
                    words[5] &= 0xFFFF_FFFF_FFFF_FFFEul;
                }

                return new Uint128Value(new Span<ulong>(words, 8));
            }
        }
    }
}
