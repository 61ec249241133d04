/*
 * Serializes two 64-bit values, begin_datetime then end_datetime, into a fixed 16-byte block, so
 * Decode always returns 16. The code shown neither interprets them as times nor checks their
 * order.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MAINTENANCE_INFO
	{
		public ulong begin_datetime;
		public ulong end_datetime;

		public MAINTENANCE_INFO()
		{
			begin_datetime = 0;
			end_datetime = 0;
		}

		public bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(begin_datetime), 0, 8);
			stream.Write(BitConverter.GetBytes(end_datetime), 0, 8);
			return true;
		}

		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			begin_datetime = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			end_datetime = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			return I;
		}
	}
}
