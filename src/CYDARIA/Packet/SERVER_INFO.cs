/*
 * Serializes a host string and a port: a 2-byte length, the host's UTF-8 bytes, then a 4-byte
 * port. The block is therefore 6 bytes plus the host length. Example: a 9-byte host gives 17
 * bytes, and an empty host gives 6.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SERVER_INFO
	{
		public string host;
		public int port;

		public SERVER_INFO()
		{
			host = string.Empty;
			port = 0;
		}

		public bool Encode(MemoryStream stream)
		{
			short len = 0;
			len = (short)Encoding.UTF8.GetBytes(host).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(host), 0, len);
			stream.Write(BitConverter.GetBytes(port), 0, 4);
			return true;
		}

		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			short len = 0;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			host = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			port = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			return I;
		}
	}
}
