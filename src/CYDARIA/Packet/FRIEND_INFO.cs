/*
 * A friend entry: four 4-byte ints (state, type, and the is_new and is_chip_sent flags kept as
 * ints) followed by a USER_BRIEF_INFO. Encode and Decode use the same order, so any field added
 * must go into both at the same position.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class FRIEND_INFO
	{
		public int friend_state;
		public int friend_type;
		public int is_new;
		public int is_chip_sent;
		public USER_BRIEF_INFO user_info;

		public FRIEND_INFO()
		{
			friend_state = 0;
			friend_type = 0;
			is_new = 0;
			is_chip_sent = 0;
			user_info = new USER_BRIEF_INFO();
		}

		public bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(friend_state), 0, 4);
			stream.Write(BitConverter.GetBytes(friend_type), 0, 4);
			stream.Write(BitConverter.GetBytes(is_new), 0, 4);
			stream.Write(BitConverter.GetBytes(is_chip_sent), 0, 4);
			user_info.Encode(stream);
			return true;
		}

		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			friend_state = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			friend_type = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			is_new = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			is_chip_sent = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			// user_info starts at offset 16, and the return value is 16 plus the length its Decode
			// reports.
			user_info = new USER_BRIEF_INFO();
			I += user_info.Decode(byteArray, startOffset + I);
			return I;
		}
	}
}
