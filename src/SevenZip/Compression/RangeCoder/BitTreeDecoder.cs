/*
 * Decodes a fixed-width symbol one bit at a time through a binary tree of adaptive bit models, one
 * model per node. Node 1 is the root, and each decoded bit picks child 2m or 2m+1. Init must run
 * before decoding, and slot 0 is never used.
 */
using System;

namespace SevenZip.Compression.RangeCoder
{
	struct BitTreeDecoder
	{
		BitDecoder[] Models;
		int NumBitLevels;
		
		public BitTreeDecoder(int numBitLevels)
		{
			NumBitLevels = numBitLevels;
			Models = new BitDecoder[1 << numBitLevels];
		}
		
		public void Init()
		{
			for (UInt32 i = 1; i < ((UInt32)1 << NumBitLevels); i++)
				Models[i].Init();
		}

		public UInt32 Decode(Decoder rangeDecoder)
		{
			UInt32 m = 1;
			for (int bitIndex = NumBitLevels; bitIndex > 0; bitIndex--)
				m = (m << 1) + Models[m].Decode(rangeDecoder);
			// With 3 levels and bits 1,0,1, m goes 1, 3, 6, 13. Subtracting 8 removes the leading
			// 1 and leaves 5, so the first bit decoded is the most significant.
			return m - ((UInt32)1 << NumBitLevels);
		}

		public UInt32 ReverseDecode(Decoder rangeDecoder)
		{
			UInt32 m = 1;
			UInt32 symbol = 0;
			for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
			{
				UInt32 bit = Models[m].Decode(rangeDecoder);
				m <<= 1;
				m += bit;
				// Bits land least significant first. For example, bits 1,1,0 give symbol 3.
				symbol |= (bit << bitIndex);
			}
			return symbol;
		}

		/// <summary>
		/// Walks the same way over a shared model array, with the root at Models[startIndex + 1].
		/// </summary>
		public static UInt32 ReverseDecode(BitDecoder[] Models, UInt32 startIndex,
			Decoder rangeDecoder, int NumBitLevels)
		{
			UInt32 m = 1;
			UInt32 symbol = 0;
			for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
			{
				UInt32 bit = Models[startIndex + m].Decode(rangeDecoder);
				m <<= 1;
				m += bit;
				symbol |= (bit << bitIndex);
			}
			return symbol;
		}
	}
}
