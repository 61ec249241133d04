/*
 * Answers an item use with err and the items now in use. Encode writes Key, err, a two-byte count
 * and each ITEM_USE_INFO in turn. Decode reads them back into a new list, adding each item's
 * returned byte count to its offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class USE_ITEM_RES : IProtocol
	{
		public int err;
		public List<ITEM_USE_INFO> using_items;

		public static uint Key = 2415530776u;

		public USE_ITEM_RES()
		{
			err = 0;
			using_items = new List<ITEM_USE_INFO>();
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes(Key), 0, 4);
			stream.Write(BitConverter.GetBytes(err), 0, 4);
			stream.Write(BitConverter.GetBytes((Int16)using_items.Count), 0, 2);
			foreach (var item in using_items)
				item.Encode(stream);
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			// Reading begins 8 bytes past startOffset, and the result counts those 8; with no
			// items it returns 8 + 4 + 2 = 14.
			int I = 8;
			err = BitConverter.ToInt32(byteArray, startOffset + I);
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
