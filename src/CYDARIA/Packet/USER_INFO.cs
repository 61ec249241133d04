/*
 * Packs a user's full profile for the wire. Numbers go through BitConverter, and strings go as a
 * two-byte UTF-8 length plus their bytes. The items in use go as a two-byte count followed by each
 * ITEM_USE_INFO's own encoding. Decode walks the same order with a running offset I, adding each
 * string's length and each item's returned byte count. It returns the total so the caller can read
 * what comes after; with empty strings and no items the block is 72 bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class USER_INFO
	{
		public ulong uid;
		public string name;
		public string face_url;
		public ulong gem;
		public int level;
		public ulong exp;
		public ulong chip;
		public string country_code;
		public int have_mega_bonus;
		public ulong last_time_bonus;
		public ulong last_daily_bonus;
		public int daily_bonus_day;
		public int time_bonus_index;
		/// <summary>
		/// Decode replaces this list with a new one rather than adding to it, so a decoded object
		/// never keeps items it held before.
		/// </summary>
		public List<ITEM_USE_INFO> using_items;

		public USER_INFO()
		{
			uid = 0;
			name = string.Empty;
			face_url = string.Empty;
			gem = 0;
			level = 0;
			exp = 0;
			chip = 0;
			country_code = string.Empty;
			have_mega_bonus = 0;
			last_time_bonus = 0;
			last_daily_bonus = 0;
			daily_bonus_day = 0;
			time_bonus_index = 0;
			using_items = new List<ITEM_USE_INFO>();
		}

		public bool Encode(MemoryStream stream)
		{
			short len = 0;
			stream.Write(BitConverter.GetBytes(uid), 0, 8);
			// Lengths count UTF-8 bytes and are cast to short, so each string must stay within
			// 32767 bytes to keep its prefix true.
			len = (short)Encoding.UTF8.GetBytes(name).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(name), 0, len);
			len = (short)Encoding.UTF8.GetBytes(face_url).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(face_url), 0, len);
			stream.Write(BitConverter.GetBytes(gem), 0, 8);
			stream.Write(BitConverter.GetBytes(level), 0, 4);
			stream.Write(BitConverter.GetBytes(exp), 0, 8);
			stream.Write(BitConverter.GetBytes(chip), 0, 8);
			len = (short)Encoding.UTF8.GetBytes(country_code).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(country_code), 0, len);
			stream.Write(BitConverter.GetBytes(have_mega_bonus), 0, 4);
			stream.Write(BitConverter.GetBytes(last_time_bonus), 0, 8);
			stream.Write(BitConverter.GetBytes(last_daily_bonus), 0, 8);
			stream.Write(BitConverter.GetBytes(daily_bonus_day), 0, 4);
			stream.Write(BitConverter.GetBytes(time_bonus_index), 0, 4);
			// The count is cast to Int16, so at most 32767 items can be sent. The items follow
			// back to back with no separators, so each ITEM_USE_INFO must encode exactly the bytes
			// its Decode reads.
			stream.Write(BitConverter.GetBytes((Int16)using_items.Count), 0, 2);
			foreach (var item in using_items)
				item.Encode(stream);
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
			gem = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			level = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			exp = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			chip = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			len = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			country_code = Encoding.UTF8.GetString(byteArray, startOffset + I, len);
			I += len;
			have_mega_bonus = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			last_time_bonus = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			last_daily_bonus = BitConverter.ToUInt64(byteArray, startOffset + I);
			I += 8;
			daily_bonus_day = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			time_bonus_index = BitConverter.ToInt32(byteArray, startOffset + I);
			I += 4;
			Int16 using_itemsCnt = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			using_items = new List<ITEM_USE_INFO>();
			for (Int16 li = 0; li < using_itemsCnt; li++)
			{
				ITEM_USE_INFO info = new ITEM_USE_INFO();
				I += info.Decode(byteArray, startOffset + I);
				using_items.Add(info);
			}
			return I;
		}
	}
}
