/*
 * A ranking round's id, end value and entries, written as two 8-byte values, a 16-bit count and
 * then each entry. Entries report their own lengths, so Decode sums them to find where the record
 * ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class DAILY_RANKING_INFO
	{
		public ulong daily_ranking_uid;
		public ulong end_datetime;
		public List<DAILY_RANKING_USER_INFO> ranking_table;

		public DAILY_RANKING_INFO()
		{
			daily_ranking_uid = 0;
			end_datetime = 0;
			ranking_table = new List<DAILY_RANKING_USER_INFO>();
		}

		public bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(daily_ranking_uid), 0, 8);
			stream.Write(BitConverter.GetBytes(end_datetime), 0, 8);
			// The count goes out as Int16, so the list must hold at most 32767 entries for Decode
			// to read the same number back.
			stream.Write(BitConverter.GetBytes((Int16)ranking_table.Count), 0, 2);
			foreach (var item in ranking_table)
				item.Encode(stream);
			return true;
		}

		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			daily_ranking_uid = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			end_datetime = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			Int16 ranking_tableCnt = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			ranking_table = new List<DAILY_RANKING_USER_INFO>();
			// A zero or negative count leaves the new list empty; the first entry starts at offset
			// 18 (8 + 8 + 2).
			for (Int16 li = 0; li < ranking_tableCnt; li++)
			{
				DAILY_RANKING_USER_INFO info = new DAILY_RANKING_USER_INFO();
				I += info.Decode(byteArray, startOffset + I);
				ranking_table.Add(info);
			}
			return I;
		}
	}
}
