/*
 * Carries one player's record for a tournament as a fixed 36-byte block. Encode appends the fields
 * with BitConverter in declaration order. Decode reads them back in that order from startOffset
 * and returns the 36 bytes it used, so a caller can continue from there.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class TOURNAMENT_STATS
	{
		public int tm_code;
		public ulong uid;
		public int num_joined;
		public int num_win;
		public int num_win_for_ring;
		public int num_ring;
		public int next_round;
		public int progress_round;

		public TOURNAMENT_STATS()
		{
			tm_code = 0;
			uid = 0;
			num_joined = 0;
			num_win = 0;
			num_win_for_ring = 0;
			num_ring = 0;
			next_round = 0;
			progress_round = 0;
		}

		public bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(tm_code), 0, 4);
			// uid is written right after the four-byte tm_code with no padding, so it sits at byte
			// 4, not 8, and Decode must read it at the same place.
			stream.Write(BitConverter.GetBytes(uid), 0, 8);
			stream.Write(BitConverter.GetBytes(num_joined), 0, 4);
			stream.Write(BitConverter.GetBytes(num_win), 0, 4);
			stream.Write(BitConverter.GetBytes(num_win_for_ring), 0, 4);
			stream.Write(BitConverter.GetBytes(num_ring), 0, 4);
			stream.Write(BitConverter.GetBytes(next_round), 0, 4);
			stream.Write(BitConverter.GetBytes(progress_round), 0, 4);
			return true;
		}

		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			tm_code = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			uid = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			num_joined = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			num_win = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			num_win_for_ring = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			num_ring = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			next_round = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			progress_round = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			return I;
		}
	}
}
