/*
 * Serializes one seated player's public state. It holds a seat number and id, three
 * length-prefixed UTF-8 strings, level and state codes, three unsigned chip amounts, a camera flag
 * with four camera values, and a badge code. Encode and Decode follow the same field order, and
 * Decode returns the bytes consumed so callers can place the next record. Every numeric field has
 * a fixed width, so a record's size varies only with the three string lengths.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class PLAYER_INFO
	{
		public int seat_no;
		public ulong uid;
		public string name;
		public string face_url;
		public int level;
		public string country_code;
		public int player_state;
		public int bet_state;
		public ulong table_chip;
		public ulong current_bet_chip;
		public ulong buyin_chip;
		public int is_camera_on;
		/// <summary>
		/// Allocated once per instance with exactly four slots. Encode reads these four and Decode
		/// overwrites them in place, so a shorter array makes both methods throw
		/// IndexOutOfRangeException.
		/// </summary>
		public int[] camera_info = new int[4];
		public int tm_badge_code;

		public PLAYER_INFO()
		{
			seat_no = 0;
			uid = 0;
			name = string.Empty;
			face_url = string.Empty;
			level = 0;
			country_code = string.Empty;
			player_state = 0;
			bet_state = 0;
			table_chip = 0;
			current_bet_chip = 0;
			buyin_chip = 0;
			is_camera_on = 0;
			tm_badge_code = 0;
		}

		public bool Encode(MemoryStream stream)
		{
			short len = 0;
			stream.Write(BitConverter.GetBytes(seat_no), 0, 4);
			stream.Write(BitConverter.GetBytes(uid), 0, 8);
			// Each string length is its UTF-8 byte count cast to short, so the string must stay
			// under 32768 bytes to round-trip.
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
			stream.Write(BitConverter.GetBytes(bet_state), 0, 4);
			stream.Write(BitConverter.GetBytes(table_chip), 0, 8);
			stream.Write(BitConverter.GetBytes(current_bet_chip), 0, 8);
			stream.Write(BitConverter.GetBytes(buyin_chip), 0, 8);
			stream.Write(BitConverter.GetBytes(is_camera_on), 0, 4);
			for (int no = 0; no < 4; no++)
				stream.Write(BitConverter.GetBytes(camera_info[no]), 0, 4);
			stream.Write(BitConverter.GetBytes(tm_badge_code), 0, 4);
			return true;
		}

		/// <summary>
		/// Fixed fields total 4 + 8 + 4 + 4 + 4 + 24 + 4 + 16 + 4 = 72 bytes, and each string adds
		/// 2 plus its byte count. Example: a 5-byte name, an empty face_url and a 2-byte
		/// country_code give 72 + 7 + 2 + 4 = 85.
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
			bet_state = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			table_chip = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			current_bet_chip = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			buyin_chip = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			is_camera_on = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			for (int no = 0; no < 4; no++)
			{
				camera_info[no] = BitConverter.ToInt32(byteArray, startOffset + I);
				I += 4;
			}
			tm_badge_code = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			return I;
		}
	}
}
