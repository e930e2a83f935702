// Stand-in for the LZMA SDK's range decoder and adaptive bit model that src's BitTreeDecoder decodes through.
using System;
using System.IO;

namespace SevenZip.Compression.RangeCoder
{
    public class Decoder
    {
        public const uint kTopValue = 1 << 24;
        public uint Range;
        public uint Code;
        public Stream Stream;

        public void Init(Stream stream)
        {
            Stream = stream;
            Code = 0;
            Range = 0xFFFFFFFF;
            for (int i = 0; i < 5; i++)
            {
                Code = (Code << 8) | NextByte();
            }
        }

        public void Normalize()
        {
            while (Range < kTopValue)
            {
                Code = (Code << 8) | NextByte();
                Range <<= 8;
            }
        }

        uint NextByte()
        {
            int b = Stream.ReadByte();
            // End of input throws here, while the LZMA SDK's decoder takes a failed read as the
            // byte 0xFF and goes on.
            if (b < 0)
            {
                throw new EndOfStreamException("range decoder ran out of input");
            }
            return (uint)b;
        }
    }

    public struct BitDecoder
    {
        public const int kNumBitModelTotalBits = 11;
        public const uint kBitModelTotal = 1 << kNumBitModelTotalBits;
        const int kNumMoveBits = 5;

        uint Prob;

        public void Init()
        {
            Prob = kBitModelTotal >> 1;
        }

        public uint Decode(Decoder rangeDecoder)
        {
            uint bound = (rangeDecoder.Range >> kNumBitModelTotalBits) * Prob;
            uint bit;
            if (rangeDecoder.Code < bound)
            {
                rangeDecoder.Range = bound;
                Prob += (kBitModelTotal - Prob) >> kNumMoveBits;
                bit = 0;
            }
            else
            {
                rangeDecoder.Range -= bound;
                rangeDecoder.Code -= bound;
                Prob -= Prob >> kNumMoveBits;
                bit = 1;
            }
            rangeDecoder.Normalize();
            return bit;
        }
    }
}
