/*
 * A message with no body: Encode writes only the 4-byte Key, and Decode reads nothing, returning 8
 * to cover the prefix the other requests also skip.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class PING_REQ : IProtocol
	{
		public static uint Key = 3461917102u;

		public PING_REQ()
		{
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(Key), 0, 4);
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 8;
			return I;
		}
	}
}
