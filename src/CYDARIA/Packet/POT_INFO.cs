/*
 * Serializes a pot total followed by nine 64-bit per-player bet amounts, always 8 + 9 × 8 = 80
 * bytes. The array is created with nine slots, and both methods index exactly 0 to 8 in place.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class POT_INFO
	{
		public ulong total_chip;
		public ulong[] players_bet_chip = new ulong[9];

		public POT_INFO()
		{
			total_chip = 0;
		}

		public bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(total_chip), 0, 8);
			for (int no = 0; no < 9; no++)
				stream.Write(BitConverter.GetBytes(players_bet_chip[no]), 0, 8);
			return true;
		}

		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			total_chip = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			for (int no = 0; no < 9; no++)
			{
				players_bet_chip[no] = BitConverter.ToUInt64(byteArray, startOffset + I);
				I += 8;
			}
			return I;
		}
	}
}
