/*
 * Serializes one mission entry: two ints, a length-prefixed UTF-8 name, two more ints, a 64-bit
 * chip reward and a 4-byte gem reward. Encode and Decode walk the fields in the same order. Decode
 * returns the bytes it used, so a reader can step to the next entry.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MISSION_INFO
	{
		public int mission_code;
		public int mission_param;
		public string name;
		public int param_1;
		public int param_2;
		public ulong reward_chip;
		public int reward_gem;

		public MISSION_INFO()
		{
			mission_code = 0;
			mission_param = 0;
			name = string.Empty;
			param_1 = 0;
			param_2 = 0;
			reward_chip = 0;
			reward_gem = 0;
		}

		public bool Encode(MemoryStream stream)
		{
			short len = 0;
			stream.Write(BitConverter.GetBytes(mission_code), 0, 4);
			stream.Write(BitConverter.GetBytes(mission_param), 0, 4);
			len = (short)Encoding.UTF8.GetBytes(name).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(name), 0, len);
			stream.Write(BitConverter.GetBytes(param_1), 0, 4);
			stream.Write(BitConverter.GetBytes(param_2), 0, 4);
			stream.Write(BitConverter.GetBytes(reward_chip), 0, 8);
			stream.Write(BitConverter.GetBytes(reward_gem), 0, 4);
			return true;
		}

		/// <summary>
		/// Example: a 6-byte name gives 4 + 4 + 2 + 6 + 4 + 4 + 8 + 4 = 36 bytes. An empty name
		/// gives 30, and GetString with a zero length yields an empty string.
		/// </summary>
		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			short len = 0;
			mission_code = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			mission_param = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			name = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			param_1 = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			param_2 = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			reward_chip = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			reward_gem = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			return I;
		}
	}
}
