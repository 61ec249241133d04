/*
 * Serializes one player's showdown result: identity fields like those in PLAYER_INFO, chip totals,
 * a signed chip change, a ranking code, and two fixed arrays of HAND_INFO records. Encode writes
 * the cards through HAND_INFO.Encode after the scalar fields. Decode rebuilds each card as a new
 * HAND_INFO and adds its 8-byte result to the offset. Encode calls Encode on every slot, so it
 * relies on the constructor having filled both arrays.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SHOWDOWN_PLAYER_INFO
	{
		public int seat_no;
		public ulong uid;
		public string name;
		public string face_url;
		public int level;
		public string country_code;
		public int player_state;
		public ulong table_chip;
		/// <summary>
		/// Signed, unlike the other chip fields, so a negative change round-trips through Encode's
		/// 8-byte write and ToInt64.
		/// </summary>
		public long delta_chip;
		public int hand_ranking;
		/// <summary>
		/// The lengths 2 and 5 are fixed and used as literal loop bounds in the constructor, Encode
		/// and Decode. Changing a size means changing every one of those loops.
		/// </summary>
		public HAND_INFO[] hands = new HAND_INFO[2];
		public HAND_INFO[] best_hands = new HAND_INFO[5];

		public SHOWDOWN_PLAYER_INFO()
		{
			seat_no = 0;
			uid = 0;
			name = string.Empty;
			face_url = string.Empty;
			level = 0;
			country_code = string.Empty;
			player_state = 0;
			table_chip = 0;
			delta_chip = 0;
			hand_ranking = 0;
			for (int no = 0; no < 2; no++)
				hands[no] = new HAND_INFO();
			for (int no = 0; no < 5; no++)
				best_hands[no] = new HAND_INFO();
		}

		public bool Encode(MemoryStream stream)
		{
			short len = 0;
			stream.Write(BitConverter.GetBytes(seat_no), 0, 4);
			stream.Write(BitConverter.GetBytes(uid), 0, 8);
			len = (short)Encoding.UTF8.GetBytes(name).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(name), 0, len);
			len = (short)Encoding.UTF8.GetBytes(face_url).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(face_url), 0, len);
			stream.Write(BitConverter.GetBytes(level), 0, 4);
			len = (short)Encoding.UTF8.GetBytes(country_code).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(country_code), 0, len);
			stream.Write(BitConverter.GetBytes(player_state), 0, 4);
			stream.Write(BitConverter.GetBytes(table_chip), 0, 8);
			stream.Write(BitConverter.GetBytes(delta_chip), 0, 8);
			stream.Write(BitConverter.GetBytes(hand_ranking), 0, 4);
			for (int no = 0; no < 2; no++)
				hands[no].Encode(stream);
			for (int no = 0; no < 5; no++)
				best_hands[no].Encode(stream);
			return true;
		}

		/// <summary>
		/// Fixed fields total 40 bytes and the seven HAND_INFO records add 56. The record is
		/// therefore 96 bytes plus 2 and the byte count for each of the three strings, or 102 with
		/// all strings empty.
		/// </summary>
		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			short len = 0;
			seat_no = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			uid = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			name = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			face_url = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			level = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			country_code = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			player_state = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			table_chip = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			delta_chip = BitConverter.ToInt64(byteArray, startOffset + I);
			I += 8;
			hand_ranking = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			for (int no = 0; no < 2; no++)
			{
				hands[no] = new HAND_INFO();
				I += hands[no].Decode(byteArray, startOffset + I);
			}
			for (int no = 0; no < 5; no++)
			{
				best_hands[no] = new HAND_INFO();
				I += best_hands[no].Decode(byteArray, startOffset + I);
			}
			return I;
		}
	}
}
