/*
 * Serializes an item code and two 64-bit values into a fixed 20-byte block: 4 bytes for item_code,
 * then 8 each for start_datetime and expire_datetime.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class ITEM_USE_INFO
	{
		public int item_code;
		public ulong start_datetime;
		public ulong expire_datetime;

		public ITEM_USE_INFO()
		{
			item_code = 0;
			start_datetime = 0;
			expire_datetime = 0;
		}

		public bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(item_code), 0, 4);
			stream.Write(BitConverter.GetBytes(start_datetime), 0, 8);
			stream.Write(BitConverter.GetBytes(expire_datetime), 0, 8);
			return true;
		}

		/// <summary>
		/// Returns 20 whatever the content. A buffer holding fewer than 20 bytes after startOffset
		/// makes BitConverter throw.
		/// </summary>
		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			item_code = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			start_datetime = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			expire_datetime = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			return I;
		}
	}
}
