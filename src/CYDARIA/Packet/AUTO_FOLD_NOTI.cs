/*
 * Carries one err code, tagged on encode with the fixed Key.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class AUTO_FOLD_NOTI : IProtocol
	{
		public int err;

		public static uint Key = 1908441637u;

		public AUTO_FOLD_NOTI()
		{
			err = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		/// <summary>
		/// Writes Key, then err, 4 bytes each in machine byte order.
		/// </summary>
		public override bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(Key), 0, 4);
			stream.Write(BitConverter.GetBytes(err), 0, 4);
			return true;
		}

		/// <summary>
		/// Reads err at startOffset + 8 and returns 12, the offset just past it.
		/// </summary>
		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 8;
			err = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			return I;
		}
	}
}
