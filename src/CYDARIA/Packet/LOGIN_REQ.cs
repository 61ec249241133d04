/*
 * Builds and parses a login request made of identity and device strings plus two int codes. Encode
 * first writes the class-wide Key as a 4-byte value. It then writes each field in declaration
 * order, each string as a 2-byte signed UTF-8 byte count followed by its bytes. Decode reads the
 * same order but starts 8 bytes past startOffset, so the fields must follow an 8-byte prefix in
 * the buffer. Encode itself puts only the 4-byte Key ahead of them. The count Decode returns
 * includes those 8 prefix bytes.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class LOGIN_REQ : IProtocol
	{
		public string auth_token;
		public int site_code;
		public string site_id;
		public string site_name;
		public string site_email;
		public string device;
		public string os;
		public string version;
		public string face_url;
		public string country_code;
		public int store_code;
		public string access_token;

		/// <summary>
		/// Shared by all instances and written unchanged as the first 4 bytes by Encode; Decode
		/// neither reads nor checks it.
		/// </summary>
		public static uint Key = 1543781490u;

		public LOGIN_REQ()
		{
			auth_token = string.Empty;
			site_code = 0;
			site_id = string.Empty;
			site_name = string.Empty;
			site_email = string.Empty;
			device = string.Empty;
			os = string.Empty;
			version = string.Empty;
			face_url = string.Empty;
			country_code = string.Empty;
			store_code = 0;
			access_token = string.Empty;
		}

		/// <summary>
		/// Private and non-virtual, so it is reachable only inside this class and just returns the
		/// static Key.
		/// </summary>
		uint GetKey()
		{
			return Key;
		}

		/// <summary>
		/// Null strings would make Encoding.UTF8.GetBytes throw, which the constructor's
		/// string.Empty defaults avoid. Each string is encoded twice, once to measure it and once
		/// to write it, and both calls yield the same bytes.
		/// </summary>
		public override bool Encode(MemoryStream stream)
		{
			short len = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, 4);
			len = (short)Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);
			stream.Write(BitConverter.GetBytes(site_code), 0, 4);
			len = (short)Encoding.UTF8.GetBytes(site_id).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(site_id), 0, len);
			len = (short)Encoding.UTF8.GetBytes(site_name).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(site_name), 0, len);
			len = (short)Encoding.UTF8.GetBytes(site_email).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(site_email), 0, len);
			len = (short)Encoding.UTF8.GetBytes(device).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(device), 0, len);
			len = (short)Encoding.UTF8.GetBytes(os).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(os), 0, len);
			len = (short)Encoding.UTF8.GetBytes(version).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(version), 0, len);
			len = (short)Encoding.UTF8.GetBytes(face_url).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(face_url), 0, len);
			len = (short)Encoding.UTF8.GetBytes(country_code).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(country_code), 0, len);
			stream.Write(BitConverter.GetBytes(store_code), 0, 4);
			len = (short)Encoding.UTF8.GetBytes(access_token).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(access_token), 0, len);
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 8;
			short len = 0;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			auth_token = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			site_code = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			site_id = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			site_name = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			site_email = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			device = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			os = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			version = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			face_url = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			country_code = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			// store_code sits between country_code and access_token. Its position must match
			// Encode exactly, since moving it on one side shifts every later field.
			store_code = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			access_token = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			return I;
		}
	}
}
