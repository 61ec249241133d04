/*
 * Holds per-player game counters and two text fields, and converts them to and from a packed byte
 * layout with no field names or padding. Encode appends the fields to a MemoryStream in
 * declaration order. Decode reads them back from a byte array in that same order and returns how
 * many bytes it consumed, so a caller can continue at the next record. Numbers are written in host
 * byte order by BitConverter. Each string is a 2-byte signed length followed by its UTF-8 bytes.
 * Neither method carries a tag or version, so the two must always change together.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CYDARIA.Packet
{
	/// <summary>
	/// The attribute governs only interop marshaling; the bytes Encode produces come from its
	/// explicit Write calls.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GAME_STATS
	{
		public int num_folded_preflop;
		public int num_folded_flop;
		public int num_folded_turn;
		public int num_folded_river;
		public int num_raise;
		public int total_played;
		public ulong total_winning;
		public ulong biggest_winning;
		public string best_hand;
		public string num_played_stakes;
		public int num_tournament_win;

		public GAME_STATS()
		{
			num_folded_preflop = 0;
			num_folded_flop = 0;
			num_folded_turn = 0;
			num_folded_river = 0;
			num_raise = 0;
			total_played = 0;
			total_winning = 0;
			biggest_winning = 0;
			best_hand = string.Empty;
			num_played_stakes = string.Empty;
			num_tournament_win = 0;
		}

		public bool Encode(MemoryStream stream)
		{
			short len = 0;
			stream.Write(BitConverter.GetBytes(num_folded_preflop), 0, 4);
			stream.Write(BitConverter.GetBytes(num_folded_flop), 0, 4);
			stream.Write(BitConverter.GetBytes(num_folded_turn), 0, 4);
			stream.Write(BitConverter.GetBytes(num_folded_river), 0, 4);
			stream.Write(BitConverter.GetBytes(num_raise), 0, 4);
			stream.Write(BitConverter.GetBytes(total_played), 0, 4);
			stream.Write(BitConverter.GetBytes(total_winning), 0, 8);
			stream.Write(BitConverter.GetBytes(biggest_winning), 0, 8);
			// The prefix is the UTF-8 byte count, not the character count, and must fit a signed
			// 16-bit value. A null string would make GetBytes throw, which the constructor avoids
			// by starting from string.Empty.
			len = (short)Encoding.UTF8.GetBytes(best_hand).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(best_hand), 0, len);
			len = (short)Encoding.UTF8.GetBytes(num_played_stakes).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(num_played_stakes), 0, len);
			stream.Write(BitConverter.GetBytes(num_tournament_win), 0, 4);
			return true;
		}

		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			short len = 0;
			num_folded_preflop = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			num_folded_flop = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			num_folded_turn = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			num_folded_river = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			num_raise = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			total_played = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			total_winning = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			biggest_winning = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			best_hand = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			num_played_stakes = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			num_tournament_win = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			return I;
		}
	}
}
