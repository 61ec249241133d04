/*
 * Serializes a 4-byte spin_index followed by an 8-byte unsigned chip amount. This makes a fixed
 * 12-byte block with no padding between the two, and Decode always returns 12.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MEGA_BONUS_INFO
	{
		public int spin_index;
		public ulong chip;

		public MEGA_BONUS_INFO()
		{
			spin_index = 0;
			chip = 0;
		}

		public bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(spin_index), 0, 4);
			stream.Write(BitConverter.GetBytes(chip), 0, 8);
			return true;
		}

		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			spin_index = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			chip = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			return I;
		}
	}
}
