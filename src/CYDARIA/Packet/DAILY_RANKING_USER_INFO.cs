/*
 * One ranking row: ranking and point, 4 bytes each, followed by a USER_BRIEF_INFO.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class DAILY_RANKING_USER_INFO
	{
		public int ranking;
		public int point;
		public USER_BRIEF_INFO user_info;

		public DAILY_RANKING_USER_INFO()
		{
			ranking = 0;
			point = 0;
			user_info = new USER_BRIEF_INFO();
		}

		public bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(ranking), 0, 4);
			stream.Write(BitConverter.GetBytes(point), 0, 4);
			user_info.Encode(stream);
			return true;
		}

		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			ranking = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			point = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			user_info = new USER_BRIEF_INFO();
			// The nested record's length comes from its own Decode, so this method returns 8 plus
			// that length.
			I += user_info.Decode(byteArray, startOffset + I);
			return I;
		}
	}
}
