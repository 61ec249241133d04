/*
 * Carries one mission slot of a user: a fixed 28-byte head of three ints and two eight-byte times,
 * then the MISSION_INFO block. Encode lets MISSION_INFO append itself after the head. Decode
 * builds a fresh MISSION_INFO, reads it at offset 28 and returns 28 plus the bytes that
 * MISSION_INFO reported.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class USER_MISSION_INFO
	{
		public int mission_slot;
		public int state;
		public int value;
		public ulong create_datetime;
		public ulong expire_datetime;
		public MISSION_INFO mission_info;

		public USER_MISSION_INFO()
		{
			mission_slot = 0;
			state = 0;
			value = 0;
			create_datetime = 0;
			expire_datetime = 0;
			mission_info = new MISSION_INFO();
		}

		public bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(mission_slot), 0, 4);
			stream.Write(BitConverter.GetBytes(state), 0, 4);
			stream.Write(BitConverter.GetBytes(value), 0, 4);
			stream.Write(BitConverter.GetBytes(create_datetime), 0, 8);
			stream.Write(BitConverter.GetBytes(expire_datetime), 0, 8);
			// MISSION_INFO must write exactly the bytes its Decode reads, since nothing marks
			// where it ends.
			mission_info.Encode(stream);
			return true;
		}

		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			mission_slot = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			state = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			value = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			create_datetime = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			expire_datetime = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			mission_info = new MISSION_INFO();
			I += mission_info.Decode(byteArray, startOffset + I);
			return I;
		}
	}
}
