/*
 * Wraps a maintenance notice as a keyed message: Encode writes Key, err and noti_type, then lets
 * MAINTENANCE_INFO append its own bytes.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class UPDATE_MAINTENANCE_NOTI : IProtocol
	{
		public int err;
		public int noti_type;
		public MAINTENANCE_INFO maintenance_info;

		public static uint Key = 3672190521u;

		public UPDATE_MAINTENANCE_NOTI()
		{
			err = 0;
			noti_type = 0;
			maintenance_info = new MAINTENANCE_INFO();
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(Key), 0, 4);
			stream.Write(BitConverter.GetBytes(err), 0, 4);
			stream.Write(BitConverter.GetBytes(noti_type), 0, 4);
			maintenance_info.Encode(stream);
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			// Starts 8 bytes past startOffset, while Encode writes only the 4-byte Key ahead of
			// err; the returned count includes those 8 skipped bytes.
			int I = 8;
			err = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			noti_type = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			maintenance_info = new MAINTENANCE_INFO();
			I += maintenance_info.Decode(byteArray, startOffset + I);
			return I;
		}
	}
}
