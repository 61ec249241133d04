/*
 * A 12-byte record: chip as an 8-byte unsigned value, then gem as 4 bytes, with no key of its own.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class DAILY_BONUS_INFO
	{
		public ulong chip;
		public int gem;

		public DAILY_BONUS_INFO()
		{
			chip = 0;
			gem = 0;
		}

		public bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(chip), 0, 8);
			stream.Write(BitConverter.GetBytes(gem), 0, 4);
			return true;
		}

		/// <summary>
		/// Returns 12, the number of bytes read, so a caller adds it to its running offset.
		/// </summary>
		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			chip = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			gem = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			return I;
		}
	}
}
