/*
 * Packs two 4-byte ints into exactly 8 bytes. Decode therefore always returns 8, which containers
 * such as SHOWDOWN_PLAYER_INFO add to their running offset.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class HAND_INFO
	{
		public int number;
		public int symbol;

		public HAND_INFO()
		{
			number = 0;
			symbol = 0;
		}

		public bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(number), 0, 4);
			stream.Write(BitConverter.GetBytes(symbol), 0, 4);
			return true;
		}

		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			number = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			symbol = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			return I;
		}
	}
}
