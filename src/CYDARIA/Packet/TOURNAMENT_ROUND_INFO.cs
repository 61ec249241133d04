/*
 * Holds one tournament round's settings and prizes and copies them to and from a flat byte layout.
 * Encode appends the fields with BitConverter, in host byte order and in declaration order. Decode
 * reads them back in the same order from a byte array and returns the bytes it used, so a caller
 * can go on to read what follows. Nothing in the bytes marks where a field begins, so both sides
 * must keep the same order and widths.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class TOURNAMENT_ROUND_INFO
	{
		public int tm_code;
		public int round;
		public int buy_in_chip;
		public int buy_in_gem;
		public float buy_in_payment;
		public int min_blind;
		public int max_blind;
		public ulong starting_stack;
		/// <summary>
		/// Encode and Decode always handle exactly three entries per prize array, so both arrays
		/// must hold at least three; the constructor leaves these three-entry arrays as created.
		/// </summary>
		public ulong[] prize_chip = new ulong[3];
		public ulong[] prize_gem = new ulong[3];

		public TOURNAMENT_ROUND_INFO()
		{
			tm_code = 0;
			round = 0;
			buy_in_chip = 0;
			buy_in_gem = 0;
			buy_in_payment = 0;
			min_blind = 0;
			max_blind = 0;
			starting_stack = 0;
		}

		public bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(tm_code), 0, 4);
			stream.Write(BitConverter.GetBytes(round), 0, 4);
			stream.Write(BitConverter.GetBytes(buy_in_chip), 0, 4);
			stream.Write(BitConverter.GetBytes(buy_in_gem), 0, 4);
			stream.Write(BitConverter.GetBytes(buy_in_payment), 0, 4);
			stream.Write(BitConverter.GetBytes(min_blind), 0, 4);
			stream.Write(BitConverter.GetBytes(max_blind), 0, 4);
			stream.Write(BitConverter.GetBytes(starting_stack), 0, 8);
			for (int no = 0; no < 3; no++)
				stream.Write(BitConverter.GetBytes(prize_chip[no]), 0, 8);
			for (int no = 0; no < 3; no++)
				stream.Write(BitConverter.GetBytes(prize_gem[no]), 0, 8);
			return true;
		}

		/// <summary>
		/// Reads seven four-byte values, one eight-byte stack and six eight-byte prizes, so it
		/// always returns 84; BitConverter throws if fewer than 84 bytes remain after startOffset.
		/// </summary>
		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			tm_code = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			round = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			buy_in_chip = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			buy_in_gem = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			buy_in_payment = BitConverter.ToSingle(byteArray, startOffset + I);
			I += 4;
			min_blind = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			max_blind = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			starting_stack = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			for (int no = 0; no < 3; no++)
			{
				prize_chip[no] = BitConverter.ToUInt64(byteArray, startOffset + I);
				I += 8;
			}
			for (int no = 0; no < 3; no++)
			{
				prize_gem[no] = BitConverter.ToUInt64(byteArray, startOffset + I);
				I += 8;
			}
			return I;
		}
	}
}
