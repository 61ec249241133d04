/*
 * Builds and parses the login reply: an error code, a token, a user id, a 64-bit time value, and a
 * lobby host and port. As in LOGIN_REQ, Encode leads with the 4-byte static Key. Decode starts
 * reading 8 bytes past startOffset and counts those 8 in its return value.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class LOGIN_RES : IProtocol
	{
		public int err;
		public string auth_token;
		public ulong uid;
		public ulong dbTime;
		public string lobby_server_ip;
		public int lobby_server_port;

		public static uint Key = 1543781492u;

		public LOGIN_RES()
		{
			err = 0;
			auth_token = string.Empty;
			uid = 0;
			dbTime = 0;
			lobby_server_ip = string.Empty;
			lobby_server_port = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short len = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, 4);
			stream.Write(BitConverter.GetBytes(err), 0, 4);
			len = (short)Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);
			stream.Write(BitConverter.GetBytes(uid), 0, 8);
			stream.Write(BitConverter.GetBytes(dbTime), 0, 8);
			len = (short)Encoding.UTF8.GetBytes(lobby_server_ip).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(lobby_server_ip), 0, len);
			stream.Write(BitConverter.GetBytes(lobby_server_port), 0, 4);
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 8;
			short len = 0;
			err = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			auth_token = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			// uid and dbTime are read as unsigned, matching the ulong writes in Encode.
			uid = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			dbTime = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			lobby_server_ip = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			lobby_server_port = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			return I;
		}
	}
}
