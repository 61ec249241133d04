/*
 * Serializes a tournament's description: two codes, a title and subtitle, a round number, four
 * image strings, level and player limits, a timing value, and three nested TOURNAMENT_ROUND_INFO
 * records. Scalars and length-prefixed UTF-8 strings are written in declaration order, and then
 * each round through its own Encode. Decode reads the same order, replacing each round with a
 * fresh instance. It adds the byte count each round's Decode returns, so the total covers the
 * nested records too.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class TOURNAMENT_INFO
	{
		public int tm_code;
		public int category_code;
		public string title;
		public string sub_title;
		public int round;
		public string bg_image;
		public string chip_image;
		public string prize_image;
		public string tm_chip_image;
		public int min_level;
		public int max_players;
		public int time_for_raised;
		/// <summary>
		/// Exactly three slots, filled by the constructor. Encode calls Encode on each slot, so
		/// leaving one null makes it throw NullReferenceException.
		/// </summary>
		public TOURNAMENT_ROUND_INFO[] rounds = new TOURNAMENT_ROUND_INFO[3];

		public TOURNAMENT_INFO()
		{
			tm_code = 0;
			category_code = 0;
			title = string.Empty;
			sub_title = string.Empty;
			round = 0;
			bg_image = string.Empty;
			chip_image = string.Empty;
			prize_image = string.Empty;
			tm_chip_image = string.Empty;
			min_level = 0;
			max_players = 0;
			time_for_raised = 0;
			for (int no = 0; no < 3; no++)
				rounds[no] = new TOURNAMENT_ROUND_INFO();
		}

		public bool Encode(MemoryStream stream)
		{
			short len = 0;
			stream.Write(BitConverter.GetBytes(tm_code), 0, 4);
			stream.Write(BitConverter.GetBytes(category_code), 0, 4);
			// This method writes six strings, each as a signed 16-bit UTF-8 byte count followed by
			// the bytes. A string longer than 32767 bytes cannot be described by that prefix.
			len = (short)Encoding.UTF8.GetBytes(title).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(title), 0, len);
			len = (short)Encoding.UTF8.GetBytes(sub_title).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(sub_title), 0, len);
			stream.Write(BitConverter.GetBytes(round), 0, 4);
			len = (short)Encoding.UTF8.GetBytes(bg_image).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(bg_image), 0, len);
			len = (short)Encoding.UTF8.GetBytes(chip_image).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(chip_image), 0, len);
			len = (short)Encoding.UTF8.GetBytes(prize_image).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(prize_image), 0, len);
			len = (short)Encoding.UTF8.GetBytes(tm_chip_image).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(tm_chip_image), 0, len);
			stream.Write(BitConverter.GetBytes(min_level), 0, 4);
			stream.Write(BitConverter.GetBytes(max_players), 0, 4);
			stream.Write(BitConverter.GetBytes(time_for_raised), 0, 4);
			for (int no = 0; no < 3; no++)
				rounds[no].Encode(stream);
			return true;
		}

		/// <summary>
		/// Before the rounds, six ints take 4 × 6 = 24 bytes and six length prefixes take 12. With
		/// all strings empty, the rounds therefore begin at offset 36 from startOffset.
		/// </summary>
		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			short len = 0;
			tm_code = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			category_code = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			title = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			sub_title = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			round = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			bg_image = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			chip_image = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			prize_image = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			tm_chip_image = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			min_level = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			max_players = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			time_for_raised = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			// The rounds have no length prefix of their own and are found only by the running
			// offset. Every earlier field must therefore be read in exactly the order Encode wrote
			// it.
			for (int no = 0; no < 3; no++)
			{
				rounds[no] = new TOURNAMENT_ROUND_INFO();
				I += rounds[no].Decode(byteArray, startOffset + I);
			}
			return I;
		}
	}
}
