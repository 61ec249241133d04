/*
 * A table snapshot with no counts on the wire. It is a 33-byte header (one byte of state, two
 * 4-byte seat numbers, three 8-byte chip amounts) followed by exactly 9 PLAYER_INFO, 5 HAND_INFO
 * and 9 POT_INFO records. Both ends rely on those fixed counts and on the array sizes set here.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GAME_INFO
	{
		public byte game_state;
		public int dealer_seat_no;
		public int bb_seat_no;
		public ulong bb_chip;
		public ulong call_chip;
		public ulong last_bet_chip;
		public PLAYER_INFO[] players = new PLAYER_INFO[9];
		public HAND_INFO[] community_cards = new HAND_INFO[5];
		public POT_INFO[] pots = new POT_INFO[9];

		/// <summary>
		/// The constructor fills every slot, so Encode on a fresh object can write all 23 nested
		/// records without meeting a null.
		/// </summary>
		public GAME_INFO()
		{
			game_state = 0;
			dealer_seat_no = 0;
			bb_seat_no = 0;
			bb_chip = 0;
			call_chip = 0;
			last_bet_chip = 0;
			for (int no = 0; no < 9; no++)
				players[no] = new PLAYER_INFO();
			for (int no = 0; no < 5; no++)
				community_cards[no] = new HAND_INFO();
			for (int no = 0; no < 9; no++)
				pots[no] = new POT_INFO();
		}

		public bool Encode(MemoryStream stream)
		{
			stream.WriteByte(game_state);
			stream.Write(BitConverter.GetBytes(dealer_seat_no), 0, 4);
			stream.Write(BitConverter.GetBytes(bb_seat_no), 0, 4);
			stream.Write(BitConverter.GetBytes(bb_chip), 0, 8);
			stream.Write(BitConverter.GetBytes(call_chip), 0, 8);
			stream.Write(BitConverter.GetBytes(last_bet_chip), 0, 8);
			for (int no = 0; no < 9; no++)
				players[no].Encode(stream);
			for (int no = 0; no < 5; no++)
				community_cards[no].Encode(stream);
			for (int no = 0; no < 9; no++)
				pots[no].Encode(stream);
			return true;
		}

		/// <summary>
		/// Offsets add up to 1 + 4 + 4 + 8 + 8 + 8 = 33 before players[0]. Each nested Decode
		/// reports its own length, so each later record starts wherever the one before it ended.
		/// </summary>
		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			game_state = byteArray[startOffset + I];
			I += 1;
			dealer_seat_no = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			bb_seat_no = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			bb_chip = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			call_chip = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			last_bet_chip = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			for (int no = 0; no < 9; no++)
			{
				// Each slot is replaced with a new object rather than decoded into the existing
				// one.
				players[no] = new PLAYER_INFO();
				I += players[no].Decode(byteArray, startOffset + I);
			}
			for (int no = 0; no < 5; no++)
			{
				community_cards[no] = new HAND_INFO();
				I += community_cards[no].Decode(byteArray, startOffset + I);
			}
			for (int no = 0; no < 9; no++)
			{
				pots[no] = new POT_INFO();
				I += pots[no].Decode(byteArray, startOffset + I);
			}
			return I;
		}
	}
}
