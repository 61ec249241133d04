/*
 * Serializes a store product: a length-prefixed UTF-8 product_code first, then a 4-byte type, an
 * 8-byte chip amount and a 4-byte gem count.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class PRODUCT_INFO
	{
		public string product_code;
		public int type;
		public ulong chip;
		public int gem;

		public PRODUCT_INFO()
		{
			product_code = string.Empty;
			type = 0;
			chip = 0;
			gem = 0;
		}

		public bool Encode(MemoryStream stream)
		{
			short len = 0;
			len = (short)Encoding.UTF8.GetBytes(product_code).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(product_code), 0, len);
			stream.Write(BitConverter.GetBytes(type), 0, 4);
			stream.Write(BitConverter.GetBytes(chip), 0, 8);
			stream.Write(BitConverter.GetBytes(gem), 0, 4);
			return true;
		}

		/// <summary>
		/// The string comes first, so every later offset depends on its length. Example: a 10-byte
		/// code puts type at offset 12 and gives a total of 2 + 10 + 4 + 8 + 4 = 28.
		/// </summary>
		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			short len = 0;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			product_code = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			type = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			chip = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			gem = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			return I;
		}
	}
}
