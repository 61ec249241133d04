/*
 * Serializes a variable-length list of SHOWDOWN_PLAYER_INFO records as a 2-byte signed count
 * followed by each record in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SHOWDOWN_POT_INFO
	{
		public List<SHOWDOWN_PLAYER_INFO> pot_players;

		public SHOWDOWN_POT_INFO()
		{
			pot_players = new List<SHOWDOWN_PLAYER_INFO>();
		}

		public bool Encode(MemoryStream stream)
		{
			stream.Write(BitConverter.GetBytes((Int16)pot_players.Count), 0, 2);
			foreach (var item in pot_players)
				item.Encode(stream);
			return true;
		}

		/// <summary>
		/// Replaces the list and reads exactly the stated number of records. A count of zero or
		/// below yields an empty list and a return value of 2.
		/// </summary>
		public int Decode(byte[] byteArray, int startOffset = 0)
		{
			int I = 0;
			Int16 pot_playersCnt = BitConverter.ToInt16(byteArray, startOffset + I);
			I += 2;
			pot_players = new List<SHOWDOWN_PLAYER_INFO>();
			for (Int16 li = 0; li < pot_playersCnt; li++)
			{
				SHOWDOWN_PLAYER_INFO info = new SHOWDOWN_PLAYER_INFO();
				I += info.Decode(byteArray, startOffset + I);
				pot_players.Add(info);
			}
			return I;
		}
	}
}
