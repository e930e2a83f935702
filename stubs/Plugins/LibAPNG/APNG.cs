// Stand-in for LibAPNG: reads an APNG (acTL, fcTL, IDAT, fdAT) and hands out each frame as a standalone PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LibAPNG
{
    public enum DisposeOps : byte { APNGDisposeOpNone, APNGDisposeOpBackground, APNGDisposeOpPrevious }

    public enum BlendOps : byte { APNGBlendOpSource, APNGBlendOpOver }

    public class fcTLChunk
    {
        public uint SequenceNumber, Width, Height, XOffset, YOffset;
        public ushort DelayNum, DelayDen;
        public DisposeOps DisposeOp;
        public BlendOps BlendOp;
    }

    public class Frame
    {
        public fcTLChunk fcTLChunk;
        internal byte[] IHDR;
        internal List<byte[]> SharedChunks;
        internal readonly List<byte[]> Data = new List<byte[]>();

        public MemoryStream GetStream()
        {
            var ms = new MemoryStream();
            ms.Write(APNG.Signature, 0, 8);
            byte[] ihdr = (byte[])IHDR.Clone();
            APNG.PutUInt(ihdr, 0, fcTLChunk.Width);
            APNG.PutUInt(ihdr, 4, fcTLChunk.Height);
            APNG.WriteChunk(ms, "IHDR", ihdr);
            foreach (byte[] chunk in SharedChunks)
            {
                ms.Write(chunk, 0, chunk.Length);
            }
            foreach (byte[] data in Data)
            {
                APNG.WriteChunk(ms, "IDAT", data);
            }
            APNG.WriteChunk(ms, "IEND", new byte[0]);
            ms.Position = 0;
            return ms;
        }
    }

    public class APNG
    {
        internal static readonly byte[] Signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        static uint[] sCrcTable;

        public Frame DefaultImage { get; private set; }
        public Frame[] Frames { get; private set; }

        public APNG(byte[] fileBytes)
        {
            if (fileBytes == null || fileBytes.Length < 8 || !new ReadOnlySpan<byte>(fileBytes, 0, 8).SequenceEqual(Signature))
            {
                throw new InvalidDataException("not a PNG file");
            }
            byte[] ihdr = null;
            var shared = new List<byte[]>();
            var frames = new List<Frame>();
            Frame current = null;
            bool seenIDAT = false;
            int pos = 8;
            while (pos + 12 <= fileBytes.Length)
            {
                int length = (int)GetUInt(fileBytes, pos);
                string type = Encoding.ASCII.GetString(fileBytes, pos + 4, 4);
                int dataStart = pos + 8;
                if (length < 0 || dataStart + length + 4 > fileBytes.Length)
                {
                    throw new InvalidDataException("truncated chunk " + type);
                }
                var data = new byte[length];
                Buffer.BlockCopy(fileBytes, dataStart, data, 0, length);
                switch (type)
                {
                    case "IHDR":
                        ihdr = data;
                        break;
                    case "acTL":
                        // This stub skips acTL, so frame and play counts are not kept; LibAPNG
                        // parses it into an acTL chunk.
                        break;
                    case "fcTL":
                        current = new Frame { fcTLChunk = ReadfcTL(data), IHDR = ihdr, SharedChunks = shared };
                        frames.Add(current);
                        break;
                    case "IDAT":
                        if (DefaultImage == null)
                        {
                            // An IDAT without a preceding fcTL is a default image outside the animation.
                            DefaultImage = current ?? new Frame { IHDR = ihdr, SharedChunks = shared, fcTLChunk = new fcTLChunk { Width = GetUInt(ihdr, 0), Height = GetUInt(ihdr, 4), DelayDen = 100 } };
                        }
                        seenIDAT = true;
                        DefaultImage.Data.Add(data);
                        break;
                    case "fdAT":
                        if (current == null)
                        {
                            throw new InvalidDataException("fdAT before fcTL");
                        }
                        current.Data.Add(data.AsSpan(4).ToArray());
                        break;
                    case "IEND":
                        pos = fileBytes.Length;
                        continue;
                    default:
                        if (!seenIDAT)
                        {
                            shared.Add(fileBytes.AsSpan(pos, length + 12).ToArray());
                        }
                        break;
                }
                pos = dataStart + length + 4;
            }
            if (ihdr == null || DefaultImage == null)
            {
                throw new InvalidDataException("PNG without IHDR or IDAT");
            }
            Frames = frames.Count > 0 ? frames.ToArray() : new[] { DefaultImage };
        }

        static fcTLChunk ReadfcTL(byte[] d)
        {
            ushort den = (ushort)(d[22] << 8 | d[23]);
            return new fcTLChunk
            {
                SequenceNumber = GetUInt(d, 0), Width = GetUInt(d, 4), Height = GetUInt(d, 8),
                XOffset = GetUInt(d, 12), YOffset = GetUInt(d, 16),
                DelayNum = (ushort)(d[20] << 8 | d[21]),
                // The spec reads a zero denominator as 100.
                DelayDen = den == 0 ? (ushort)100 : den,
                DisposeOp = (DisposeOps)d[24], BlendOp = (BlendOps)d[25]
            };
        }

        internal static uint GetUInt(byte[] b, int i)
        {
            return (uint)(b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]);
        }

        internal static void PutUInt(byte[] b, int i, uint v)
        {
            b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v;
        }

        internal static void WriteChunk(Stream s, string type, byte[] data)
        {
            var chunk = new byte[data.Length + 12];
            PutUInt(chunk, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            Buffer.BlockCopy(data, 0, chunk, 8, data.Length);
            PutUInt(chunk, data.Length + 8, Crc(chunk, 4, data.Length + 4));
            s.Write(chunk, 0, chunk.Length);
        }

        static uint Crc(byte[] b, int start, int count)
        {
            if (sCrcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                sCrcTable = table;
            }
            uint crc = 0xFFFFFFFF;
            for (int i = start; i < start + count; i++)
            {
                crc = sCrcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFF;
        }
    }
}
