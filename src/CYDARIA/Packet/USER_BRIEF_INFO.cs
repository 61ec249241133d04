/*
 * Packs a short public profile of a user into bytes and back. Numbers go out through BitConverter
 * in host byte order. Each string goes out as a two-byte length followed by that many UTF-8 bytes.
 * Decode must therefore take the fields in exactly the order Encode writes them, and it returns
 * the total bytes consumed.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class USER_BRIEF_INFO
	{
		public ulong uid;
		public string name;
		public string face_url;
		public string country_code;
		public ulong chip;
		public int online_server_code;
		public ulong joined_table_uid;

		public USER_BRIEF_INFO()
		{
			uid = 0;
			name = string.Empty;
			face_url = string.Empty;
			country_code = string.Empty;
			chip = 0;
			online_server_code = 0;
			joined_table_uid = 0;
		}

		public bool Encode(MemoryStream stream)
		{
			short len = 0;
			stream.Write(BitConverter.GetBytes(uid), 0, 8);
			// The length counts UTF-8 bytes, not characters, and is cast to short, so each string
			// must stay within 32767 bytes; an empty string writes a length of 0 and no bytes.
			len = (short)Encoding.UTF8.GetBytes(name).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(name), 0, len);
			len = (short)Encoding.UTF8.GetBytes(face_url).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(face_url), 0, len);
			len = (short)Encoding.UTF8.GetBytes(country_code).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(country_code), 0, len);
			stream.Write(BitConverter.GetBytes(chip), 0, 8);
			stream.Write(BitConverter.GetBytes(online_server_code), 0, 4);
			stream.Write(BitConverter.GetBytes(joined_table_uid), 0, 8);
			return true;
		}

		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			short len = 0;
			uid = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			name = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			face_url = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			country_code = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			chip = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			online_server_code = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			joined_table_uid = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			return I;
		}
	}
}
