/*
 * Serializes a table entry: an 8-byte table_uid, a 4-byte table_code, then a nested SERVER_INFO
 * written by its own Encode.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class TABLE_INFO
	{
		public ulong table_uid;
		public int table_code;
		public SERVER_INFO server_info;

		public TABLE_INFO()
		{
			table_uid = 0;
			table_code = 0;
			server_info = new SERVER_INFO();
		}

		public bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(table_uid), 0, 8);
			stream.Write(BitConverter.GetBytes(table_code), 0, 4);
			server_info.Encode(stream);
			return true;
		}

		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			table_uid = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			table_code = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			// The nested Decode returns its own size, 6 plus the host length. Adding it makes the
			// total 18 plus that length.
			server_info = new SERVER_INFO();
			I += server_info.Decode(byteArray, startOffset + I);
			return I;
		}
	}
}
