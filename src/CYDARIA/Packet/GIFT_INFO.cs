/*
 * Serializes a gift record: a 64-bit id, a 4-byte int, then a nested USER_BRIEF_INFO written by
 * that type's own Encode.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GIFT_INFO
	{
		public ulong gift_uid;
		public int is_new;
		public USER_BRIEF_INFO user_info;

		public GIFT_INFO()
		{
			gift_uid = 0;
			is_new = 0;
			user_info = new USER_BRIEF_INFO();
		}

		public bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(gift_uid), 0, 8);
			stream.Write(BitConverter.GetBytes(is_new), 0, 4);
			user_info.Encode(stream);
			return true;
		}

		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			gift_uid = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			is_new = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			user_info = new USER_BRIEF_INFO();
			I += user_info.Decode(byteArray, startOffset + I);
			return I;
		}
	}
}
