/*
 * Requests the use of one item: Encode writes Key, then auth_token as a two-byte UTF-8 length plus
 * bytes, then item_code.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class USE_ITEM_REQ : IProtocol
	{
		public string auth_token;
		public int item_code;

		public static uint Key = 2415530774u;

		public USE_ITEM_REQ()
		{
			auth_token = string.Empty;
			item_code = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short len = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, 4);
			len = (short)Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);
			stream.Write(BitConverter.GetBytes(item_code), 0, 4);
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			// Decode begins 8 bytes past startOffset, although Encode puts only the 4-byte Key
			// ahead of the token. The returned count includes those 8 bytes, so a 10-byte token
			// gives 8 + 2 + 10 + 4 = 24.
			int I = 8;
			short len = 0;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			auth_token = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			item_code = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			return I;
		}
	}
}
