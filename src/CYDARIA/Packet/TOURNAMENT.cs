/*
 * Converts tournament messages to and from bytes: a list request and reply, a single-tournament
 * request and reply, and a request to enter a tournament round. Requests carry an auth token plus
 * fixed-width ids. Replies embed TOURNAMENT_INFO and TOURNAMENT_STATS objects by calling their
 * Encode on the same stream and their Decode on the same array. The outer Decode passes each
 * nested object the absolute position startOffset + currentOffset and adds whatever it returns to
 * currentOffset, so that result is treated as the bytes consumed. In every class here, Encode and
 * Decode must use the same field order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace CYDARIA.Packet
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GET_TOURNAMENT_LIST_REQ : IProtocol
	{
		public static uint Key = 303346323;
		public GET_TOURNAMENT_LIST_REQ()
		{
			this.auth_token = string.Empty;
		}
		
		private uint GetKey()
		{
			return Key;
		}

		
		public string auth_token;
		
		public override bool Encode(MemoryStream stream)
		{
			Int16 len = 0; 
			
			stream.Write(BitConverter.GetBytes(Key), 0, 4);


			
			len = (Int16)Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);

			return true;
		}
		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			var currentOffset = 8;

			Int16 len = 0;

			len = BitConverter.ToInt16(byteArray, startOffset + currentOffset);
			currentOffset += 2;
			
			auth_token = string.Empty;
			byte[] data1 = new byte[len];
			Buffer.BlockCopy(byteArray, startOffset + currentOffset, data1, 0, len);
			auth_token = Encoding.UTF8.GetString(data1);
			currentOffset += len;


			return currentOffset;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GET_TOURNAMENT_LIST_RES : IProtocol
	{
		public static uint Key = 303346325;
		public GET_TOURNAMENT_LIST_RES()
		{
			this.err = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}

		
		public Int32 err;
		/// <summary>
		/// The constructor does not set this, so it stays null until it is assigned or filled by
		/// Decode. Encode reads its Count before writing any item.
		/// </summary>
		public List<TOURNAMENT_INFO> tournaments;
		
		public override bool Encode(MemoryStream stream)
		{
			Int16 len = 0; 
			
			stream.Write(BitConverter.GetBytes(Key), 0, 4);


			
			stream.Write(BitConverter.GetBytes(err), 0, (int)Marshal.SizeOf(err));


			// The count is cast to Int16, so the list is limited to 32767 entries on the wire.
			// Items follow back to back, with no per-item length.
			stream.Write(BitConverter.GetBytes((Int16)tournaments.Count), 0, 2);
			foreach(var vob in tournaments)
				vob.Encode(stream);

			return true;
		}
		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			var currentOffset = 8;

			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
			currentOffset += 4;


			Int16 tournaments_count = 0;
			tournaments_count = BitConverter.ToInt16(byteArray, startOffset + currentOffset);
			currentOffset += 2;
			// A new list replaces any earlier one, so decoding into a reused instance does not
			// append to old entries. A zero count leaves the list empty.
			this.tournaments = new List<TOURNAMENT_INFO>();
			for(var i = 0; i < tournaments_count; ++i)
			{
				var vob = new TOURNAMENT_INFO();
				// Each item starts where the previous one's returned length ended, so one item's
				// count of bytes decides where every later item is read.
				currentOffset += vob.Decode(byteArray, startOffset + currentOffset);
				tournaments.Add(vob);
			}
			
			return currentOffset;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GET_TOURNAMENT_INFO_REQ : IProtocol
	{
		public static uint Key = 2944719107;
		public GET_TOURNAMENT_INFO_REQ()
		{
			this.auth_token = string.Empty;
			this.tm_code = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}

		
		public string auth_token;
		public Int32 tm_code;
		
		public override bool Encode(MemoryStream stream)
		{
			Int16 len = 0; 
			
			stream.Write(BitConverter.GetBytes(Key), 0, 4);


			
			len = (Int16)Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);



			stream.Write(BitConverter.GetBytes(tm_code), 0, (int)Marshal.SizeOf(tm_code));

			return true;
		}
		/// <summary>
		/// For a token of n bytes, tm_code is read at 10 + n and 14 + n is returned.
		/// </summary>
		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			var currentOffset = 8;

			Int16 len = 0;

			len = BitConverter.ToInt16(byteArray, startOffset + currentOffset);
			currentOffset += 2;
			
			auth_token = string.Empty;
			byte[] data1 = new byte[len];
			Buffer.BlockCopy(byteArray, startOffset + currentOffset, data1, 0, len);
			auth_token = Encoding.UTF8.GetString(data1);
			currentOffset += len;


			tm_code = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
			currentOffset += 4;


			return currentOffset;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GET_TOURNAMENT_INFO_RES : IProtocol
	{
		public static uint Key = 2944719109;
		public GET_TOURNAMENT_INFO_RES()
		{
			this.err = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}

		
		public Int32 err;
		/// <summary>
		/// The constructor creates neither nested object, so both must be assigned before Encode,
		/// which writes tm_info before tm_stats.
		/// </summary>
		public TOURNAMENT_INFO tm_info;
		public TOURNAMENT_STATS tm_stats;
		
		public override bool Encode(MemoryStream stream)
		{
			Int16 len = 0; 
			
			stream.Write(BitConverter.GetBytes(Key), 0, 4);


			
			stream.Write(BitConverter.GetBytes(err), 0, (int)Marshal.SizeOf(err));


			tm_info.Encode(stream);

			tm_stats.Encode(stream);

			return true;
		}
		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			var currentOffset = 8;

			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
			currentOffset += 4;


			tm_info = new TOURNAMENT_INFO();
			// tm_stats starts wherever tm_info's Decode says it ended, so these two calls run in
			// the same order Encode writes the objects.
			currentOffset += tm_info.Decode(byteArray, startOffset + currentOffset);

			
			tm_stats = new TOURNAMENT_STATS();
			currentOffset += tm_stats.Decode(byteArray, startOffset + currentOffset);

			
			return currentOffset;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class ENTER_TOURNAMENT_REQ : IProtocol
	{
		public static uint Key = 92028246;
		public ENTER_TOURNAMENT_REQ()
		{
			this.auth_token = string.Empty;
			this.tm_code = 0;
			this.tm_round = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}

		
		public string auth_token;
		public Int32 tm_code;
		public Int32 tm_round;
		
		public override bool Encode(MemoryStream stream)
		{
			Int16 len = 0; 
			
			stream.Write(BitConverter.GetBytes(Key), 0, 4);


			
			len = (Int16)Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(BitConverter.GetBytes(len), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);



			stream.Write(BitConverter.GetBytes(tm_code), 0, (int)Marshal.SizeOf(tm_code));


			stream.Write(BitConverter.GetBytes(tm_round), 0, (int)Marshal.SizeOf(tm_round));

			return true;
		}
		/// <summary>
		/// For a token of n bytes, tm_code is read at 10 + n and tm_round at 14 + n, and 18 + n is
		/// returned.
		/// </summary>
		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			var currentOffset = 8;

			Int16 len = 0;

			len = BitConverter.ToInt16(byteArray, startOffset + currentOffset);
			currentOffset += 2;
			
			auth_token = string.Empty;
			byte[] data1 = new byte[len];
			Buffer.BlockCopy(byteArray, startOffset + currentOffset, data1, 0, len);
			auth_token = Encoding.UTF8.GetString(data1);
			currentOffset += len;


			tm_code = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
			currentOffset += 4;


			tm_round = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
			currentOffset += 4;


			return currentOffset;
		}
	}
}
