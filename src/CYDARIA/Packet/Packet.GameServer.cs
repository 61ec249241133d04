/*
 * Message classes that turn their public fields into bytes and back, one class per message, each
 * marked by a static Key. Encode appends to a MemoryStream in this order: the Key as four bytes,
 * then each field in declaration order. Ints take 4 bytes and ulongs take 8, both via
 * BitConverter. A string is a two-byte UTF-8 byte count followed by those bytes, and a list is a
 * two-byte element count followed by each element's own Encode. Decode reads the same fields in
 * the same order from a byte array, starting 8 bytes past startOffset, and returns the running
 * offset it reached. Nested info objects and lists are created only by Decode, so they must be
 * assigned before Encode is called.
 */
using CYDARIA.Packet;
using System;
using System.IO;

namespace CYDARIA.Packet
{
	/// <summary>
	/// Sequential layout with one-byte packing only affects interop marshalling. Encode and Decode
	/// build the bytes by hand, field by field, so the wire order comes from those two methods and
	/// not from this attribute.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class ENTER_TOURNAMENT_RES : IProtocol 
	{
		/// <summary>
		/// Key is written as the first four bytes of every encoded message of this class, and it is
		/// the only part of the output that tells one class from another. It is a mutable static,
		/// so assigning it changes what every instance writes.
		/// </summary>
		public static uint Key = 92028248;
		
		public int		err;
		/// <summary>
		/// tm_info and table_info start out null, and Encode calls their Encode directly, so both
		/// must be assigned before encoding or filled by a Decode.
		/// </summary>
		public TOURNAMENT_INFO		tm_info;
		public TABLE_INFO		table_info;
		
		public ENTER_TOURNAMENT_RES() 
		{
			err = 0;
		}
		
		/// <summary>
		/// Returns the same static Key; being private, it is not reachable from outside, so other
		/// code reads Key directly.
		/// </summary>
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			// Key is written with sizeof(uint) = 4 bytes and err follows in the next 4, so err
			// occupies bytes 4 to 7 of this message's output, before any nested object bytes.
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			stream.Write(BitConverter.GetBytes(this.err), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.err));
			this.tm_info.Encode(stream);
			this.table_info.Encode(stream);
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			// Reading begins at startOffset + 8, and the 8 bytes in front are skipped rather than
			// read. The Key is not checked here, so the caller must pass a buffer whose field data
			// starts 8 bytes after startOffset.
			int offset = 8;
			short tmp = 0;
			this.err = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			this.tm_info = new TOURNAMENT_INFO();
			// The nested Decode gets an absolute position, and its return value is added to
			// offset. As a result, table_info is read right after however many bytes tm_info
			// reports having used.
			offset += this.tm_info.Decode(byteArray, startOffset + offset);
			this.table_info = new TABLE_INFO();
			offset += this.table_info.Decode(byteArray, startOffset + offset);
			// The returned value counts from startOffset and includes the 8 skipped bytes: here it
			// is 8 + 4 for err, plus whatever the two nested decoders return.
			return offset;
		}
	};
	
	/// <summary>
	/// Nested objects sit between scalar fields in this message. A change to the field order in
	/// Encode must be mirrored exactly in Decode, or every later field is read from the wrong
	/// position.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class ENTER_TOURNAMENT_GAME_RES : IProtocol 
	{
		public static uint Key = 2269798577;
		
		public int		err;
		public ulong		db_time;
		public GAME_INFO		game_info;
		public TOURNAMENT_INFO		tm_info;
		public int		tm_round;
		public ulong		tm_create_datetime;
		
		/// <summary>
		/// Only the scalars are initialised here; game_info and tm_info stay null until assigned or
		/// decoded.
		/// </summary>
		public ENTER_TOURNAMENT_GAME_RES() 
		{
			err = 0;
			db_time = 0;
			tm_round = 0;
			tm_create_datetime = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			stream.Write(BitConverter.GetBytes(this.err), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.err));
			stream.Write(BitConverter.GetBytes(this.db_time), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.db_time));
			// game_info and tm_info are encoded between db_time and tm_round, so the position of
			// tm_round in the output depends on how many bytes both nested Encodes write.
			this.game_info.Encode(stream);
			this.tm_info.Encode(stream);
			stream.Write(BitConverter.GetBytes(this.tm_round), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.tm_round));
			stream.Write(BitConverter.GetBytes(this.tm_create_datetime), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.tm_create_datetime));
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			this.err = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			// Traced positions: err is read at startOffset + 8 and db_time at + 12, so game_info
			// starts decoding at + 20.
			this.db_time = BitConverter.ToUInt64(byteArray, startOffset + offset);
			offset += 8;
			this.game_info = new GAME_INFO();
			offset += this.game_info.Decode(byteArray, startOffset + offset);
			this.tm_info = new TOURNAMENT_INFO();
			offset += this.tm_info.Decode(byteArray, startOffset + offset);
			// The read position of tm_round is the sum of both nested decoders' returned lengths.
			// If either reports a wrong length, this read and the final ulong read shift with it.
			this.tm_round = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			this.tm_create_datetime = BitConverter.ToUInt64(byteArray, startOffset + offset);
			// Returns 8 + 4 + 8 + 4 + 8 = 32, plus the lengths reported by game_info and tm_info.
			offset += 8;
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class TOURNAMENT_RESULT_NOTI : IProtocol 
	{
		public static uint Key = 3503230025;
		
		public int		err;
		public int		tm_rank;
		public int		tm_round;
		public TOURNAMENT_INFO		tm_info;
		/// <summary>
		/// tm_info and tm_stats are left null by the constructor and must be set before Encode.
		/// </summary>
		public TOURNAMENT_STATS		tm_stats;
		
		public TOURNAMENT_RESULT_NOTI() 
		{
			err = 0;
			tm_rank = 0;
			tm_round = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			stream.Write(BitConverter.GetBytes(this.err), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.err));
			// err, tm_rank and tm_round are three 4-byte ints back to back, so they take 12 bytes
			// right after the Key.
			stream.Write(BitConverter.GetBytes(this.tm_rank), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.tm_rank));
			stream.Write(BitConverter.GetBytes(this.tm_round), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.tm_round));
			this.tm_info.Encode(stream);
			this.tm_stats.Encode(stream);
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			this.err = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			this.tm_rank = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			this.tm_round = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			// tm_info begins at startOffset + 20, which is the 8 skipped bytes plus the three
			// ints.
			this.tm_info = new TOURNAMENT_INFO();
			offset += this.tm_info.Decode(byteArray, startOffset + offset);
			this.tm_stats = new TOURNAMENT_STATS();
			offset += this.tm_stats.Decode(byteArray, startOffset + offset);
			return offset;
		}
	};
	
	/// <summary>
	/// Fixed-size message with no strings, lists or nested objects, so its encoded length never
	/// varies.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class UPDATE_TOURNAMENT_BLIND_NOTI : IProtocol 
	{
		public static uint Key = 3790392149;
		
		public int		err;
		public ulong		sb_chip;
		public ulong		bb_chip;
		
		public UPDATE_TOURNAMENT_BLIND_NOTI() 
		{
			err = 0;
			sb_chip = 0;
			bb_chip = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			// Encode always writes 4 + 4 + 8 + 8 = 24 bytes for this message.
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			stream.Write(BitConverter.GetBytes(this.err), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.err));
			stream.Write(BitConverter.GetBytes(this.sb_chip), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.sb_chip));
			stream.Write(BitConverter.GetBytes(this.bb_chip), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.bb_chip));
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			this.err = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			this.sb_chip = BitConverter.ToUInt64(byteArray, startOffset + offset);
			offset += 8;
			this.bb_chip = BitConverter.ToUInt64(byteArray, startOffset + offset);
			offset += 8;
			// Always returns 28, which is 8 + 4 + 8 + 8. That is 4 more than the 24 bytes Encode
			// writes, because the return value also counts the 8 skipped leading bytes.
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class GET_PRODUCT_LIST_REQ : IProtocol 
	{
		public static uint Key = 2643688967;
		
		public string		auth_token;
		public int		store_type;
		
		public GET_PRODUCT_LIST_REQ() 
		{
			// An empty token encodes as a length of 0 followed by no bytes, so it still costs the
			// 2-byte prefix.
			auth_token = string.Empty;
			store_type = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			// The prefix is the UTF-8 byte count, not the character count. For example, three
			// characters that each need two bytes in UTF-8 give a prefix of 6.
			tmp = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			// Only the first two bytes of BitConverter's output are written, in the machine's byte
			// order, so both sides must share that byte order.
			stream.Write(BitConverter.GetBytes(tmp), 0, sizeof(ushort));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, tmp);
			stream.Write(BitConverter.GetBytes(this.store_type), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.store_type));
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			// Worked trace for a 5-byte token: the length is read at + 8 and + 9, the token bytes
			// are copied from + 10 to + 14, store_type is read at + 15 to + 18, and the method
			// returns 19.
			tmp = BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += 2;
			this.auth_token = string.Empty;
			// A length of zero yields an empty array, so auth_token decodes to an empty string.
			byte[] tmpBytes = new byte[tmp];
			Buffer.BlockCopy(byteArray, startOffset + offset, tmpBytes, 0, tmp);
			this.auth_token = System.Text.Encoding.UTF8.GetString(tmpBytes);
			offset += tmp;
			this.store_type = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class GET_PRODUCT_LIST_RES : IProtocol 
	{
		public static uint Key = 2643688969;
		
		public int		err;
		/// <summary>
		/// products is null until it is assigned or decoded, and Encode reads its Count, so it must
		/// be set before encoding even when there are no products.
		/// </summary>
		public System.Collections.Generic.List<PRODUCT_INFO>		products;
		
		public GET_PRODUCT_LIST_RES() 
		{
			err = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			stream.Write(BitConverter.GetBytes(this.err), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.err));
			// After the 2-byte count, elements are written back to back with no per-element
			// length. A reader can find each boundary only through PRODUCT_INFO's own Decode
			// return value.
			stream.Write(BitConverter.GetBytes((short)this.products.Count), 0, 2);
			foreach (var item in this.products)
			{
			    item.Encode(stream);
			}
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			this.err = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			short products_cnt;
			// If the count read here is zero or negative, the loop below does not run and the list
			// stays empty.
			products_cnt = BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += 2;
			// Each Decode builds a new list and replaces any earlier one, so decoding twice does
			// not merge the results.
			this.products = new System.Collections.Generic.List<PRODUCT_INFO>();
			for (int i = 0; i < products_cnt; ++i)
			{
				var item = new PRODUCT_INFO();
			    offset += item.Decode(byteArray, startOffset + offset);
				this.products.Add(item);
			}
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class PURCHASE_PRODUCT_REQ : IProtocol 
	{
		public static uint Key = 1665551879;
		
		public string		auth_token;
		public string		product_code;
		
		public PURCHASE_PRODUCT_REQ() 
		{
			auth_token = string.Empty;
			product_code = string.Empty;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			tmp = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(BitConverter.GetBytes(tmp), 0, sizeof(ushort));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, tmp);
			// tmp is reused for the second string's length. Each of the two strings carries its
			// own 2-byte prefix.
			tmp = (short)System.Text.Encoding.UTF8.GetBytes(this.product_code).Length;
			stream.Write(BitConverter.GetBytes(tmp), 0, sizeof(ushort));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.product_code), 0, tmp);
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			tmp = BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += 2;
			this.auth_token = string.Empty;
			byte[] tmpBytes = new byte[tmp];
			Buffer.BlockCopy(byteArray, startOffset + offset, tmpBytes, 0, tmp);
			this.auth_token = System.Text.Encoding.UTF8.GetString(tmpBytes);
			offset += tmp;
			// product_code's prefix is read right after the token bytes. For a 4-byte token and a
			// 3-byte code, the method returns 8 + 2 + 4 + 2 + 3 = 19.
			tmp = BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += 2;
			this.product_code = string.Empty;
			// A fresh array is allocated for the second string, so auth_token keeps its own
			// decoded text.
			tmpBytes = new byte[tmp];
			Buffer.BlockCopy(byteArray, startOffset + offset, tmpBytes, 0, tmp);
			this.product_code = System.Text.Encoding.UTF8.GetString(tmpBytes);
			offset += tmp;
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class PURCHASE_PRODUCT_RES : IProtocol 
	{
		public static uint Key = 1665551881;
		
		public int		err;
		
		public PURCHASE_PRODUCT_RES() 
		{
			err = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			// The whole message is 8 bytes: 4 for the Key and 4 for err.
			stream.Write(BitConverter.GetBytes(this.err), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.err));
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			this.err = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			// Always returns 12, which is the 8 skipped bytes plus err.
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class UPDATE_USER_INFO_NOTI : IProtocol 
	{
		public static uint Key = 1685783274;
		
		public int		err;
		/// <summary>
		/// user_info starts null and is passed straight to its own Encode, so it must be assigned
		/// first.
		/// </summary>
		public USER_INFO		user_info;
		
		public UPDATE_USER_INFO_NOTI() 
		{
			err = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			stream.Write(BitConverter.GetBytes(this.err), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.err));
			this.user_info.Encode(stream);
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			this.err = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			this.user_info = new USER_INFO();
			// Returns 12 plus the length USER_INFO's Decode reports.
			offset += this.user_info.Decode(byteArray, startOffset + offset);
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class GET_FRIEND_LIST_REQ : IProtocol 
	{
		public static uint Key = 1694690366;
		
		public string		auth_token;
		
		public GET_FRIEND_LIST_REQ() 
		{
			auth_token = string.Empty;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			// Encoded size is 4 + 2 + n bytes, where n is the token's UTF-8 byte length.
			tmp = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(BitConverter.GetBytes(tmp), 0, sizeof(ushort));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, tmp);
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			tmp = BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += 2;
			this.auth_token = string.Empty;
			byte[] tmpBytes = new byte[tmp];
			Buffer.BlockCopy(byteArray, startOffset + offset, tmpBytes, 0, tmp);
			this.auth_token = System.Text.Encoding.UTF8.GetString(tmpBytes);
			offset += tmp;
			// Returns 10 plus the token's byte length; an empty token gives 10.
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class GET_FRIEND_LIST_RES : IProtocol 
	{
		public static uint Key = 1694690368;
		
		public int		err;
		/// <summary>
		/// friends must be non-null before Encode, because its Count is read for the 2-byte prefix.
		/// </summary>
		public System.Collections.Generic.List<FRIEND_INFO>		friends;
		
		public GET_FRIEND_LIST_RES() 
		{
			err = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			stream.Write(BitConverter.GetBytes(this.err), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.err));
			// The element count is cast to short before writing, and Decode reads it back as a
			// signed 16-bit value.
			stream.Write(BitConverter.GetBytes((short)this.friends.Count), 0, 2);
			foreach (var item in this.friends)
			{
			    item.Encode(stream);
			}
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			this.err = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			short friends_cnt;
			// A count of 2, for example, runs two FRIEND_INFO decodes, and the second one starts
			// wherever the first one's reported length ends.
			friends_cnt = BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += 2;
			this.friends = new System.Collections.Generic.List<FRIEND_INFO>();
			for (int i = 0; i < friends_cnt; ++i)
			{
				var item = new FRIEND_INFO();
			    offset += item.Decode(byteArray, startOffset + offset);
				this.friends.Add(item);
			}
			return offset;
		}
	};
	
	/// <summary>
	/// Its fields and byte layout are identical to GET_FRIEND_LIST_REQ, so on the wire the only
	/// difference between the two is the Key.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class GET_GIFT_LIST_REQ : IProtocol 
	{
		public static uint Key = 3903473008;
		
		public string		auth_token;
		
		public GET_GIFT_LIST_REQ() 
		{
			auth_token = string.Empty;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			// The token's UTF-8 bytes are produced twice, once for the length prefix and once for
			// the write, and both results have the same length.
			tmp = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(BitConverter.GetBytes(tmp), 0, sizeof(ushort));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, tmp);
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			tmp = BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += 2;
			this.auth_token = string.Empty;
			byte[] tmpBytes = new byte[tmp];
			Buffer.BlockCopy(byteArray, startOffset + offset, tmpBytes, 0, tmp);
			this.auth_token = System.Text.Encoding.UTF8.GetString(tmpBytes);
			offset += tmp;
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class GET_GIFT_LIST_RES : IProtocol 
	{
		public static uint Key = 3903473010;
		
		public int		err;
		/// <summary>
		/// gifts has no default value and must be assigned before Encode, since its Count is read.
		/// </summary>
		public System.Collections.Generic.List<GIFT_INFO>		gifts;
		
		public GET_GIFT_LIST_RES() 
		{
			err = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			stream.Write(BitConverter.GetBytes(this.err), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.err));
			// The 2-byte count comes after err, so the first GIFT_INFO begins at byte 10 of the
			// encoded output.
			stream.Write(BitConverter.GetBytes((short)this.gifts.Count), 0, 2);
			foreach (var item in this.gifts)
			{
			    item.Encode(stream);
			}
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			this.err = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			short gifts_cnt;
			// The count is at startOffset + 12, and elements start at + 14.
			gifts_cnt = BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += 2;
			this.gifts = new System.Collections.Generic.List<GIFT_INFO>();
			for (int i = 0; i < gifts_cnt; ++i)
			{
				var item = new GIFT_INFO();
			    offset += item.Decode(byteArray, startOffset + offset);
				this.gifts.Add(item);
			}
			return offset;
		}
	};
	
	/// <summary>
	/// Its layout is the token string followed by one 8-byte ulong. ACCEPT_FRIEND_REQ,
	/// REFUSE_FRIEND_REQ and DELETE_FRIEND_REQ share the same layout and differ only in Key.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class INVITE_FRIEND_REQ : IProtocol 
	{
		public static uint Key = 3438972338;
		
		public string		auth_token;
		public ulong		friend_uid;
		
		public INVITE_FRIEND_REQ() 
		{
			auth_token = string.Empty;
			friend_uid = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			tmp = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(BitConverter.GetBytes(tmp), 0, sizeof(ushort));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, tmp);
			// friend_uid has no length prefix: it is a fixed 8 bytes immediately after the token
			// bytes.
			stream.Write(BitConverter.GetBytes(this.friend_uid), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.friend_uid));
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			tmp = BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += 2;
			this.auth_token = string.Empty;
			byte[] tmpBytes = new byte[tmp];
			Buffer.BlockCopy(byteArray, startOffset + offset, tmpBytes, 0, tmp);
			this.auth_token = System.Text.Encoding.UTF8.GetString(tmpBytes);
			offset += tmp;
			// friend_uid is read at startOffset + 10 + token length. For a 6-byte token that is +
			// 16, and the method returns 24.
			this.friend_uid = BitConverter.ToUInt64(byteArray, startOffset + offset);
			offset += 8;
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class INVITE_FRIEND_RES : IProtocol 
	{
		public static uint Key = 3438972340;
		
		public int		err;
		
		public INVITE_FRIEND_RES() 
		{
			err = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			// Writes 8 bytes in total: the Key, then err.
			stream.Write(BitConverter.GetBytes(this.err), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.err));
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			this.err = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class INVITE_FRIEND_NOTI : IProtocol 
	{
		public static uint Key = 1816804772;
		
		public int		err;
		/// <summary>
		/// Carries a USER_BRIEF_INFO rather than the USER_INFO used by UPDATE_USER_INFO_NOTI. It is
		/// null until set, and Encode calls it directly.
		/// </summary>
		public USER_BRIEF_INFO		user_info;
		
		public INVITE_FRIEND_NOTI() 
		{
			err = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			stream.Write(BitConverter.GetBytes(this.err), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.err));
			this.user_info.Encode(stream);
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			this.err = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			this.user_info = new USER_BRIEF_INFO();
			// Returns 12 plus whatever USER_BRIEF_INFO's Decode reports.
			offset += this.user_info.Decode(byteArray, startOffset + offset);
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class ACCEPT_FRIEND_REQ : IProtocol 
	{
		public static uint Key = 1163600851;
		
		public string		auth_token;
		public ulong		friend_uid;
		
		public ACCEPT_FRIEND_REQ() 
		{
			auth_token = string.Empty;
			friend_uid = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			tmp = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(BitConverter.GetBytes(tmp), 0, sizeof(ushort));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, tmp);
			// friend_uid is written with Marshal.SizeOf of a ulong, which is 8 bytes, matching the
			// 8 that Decode adds.
			stream.Write(BitConverter.GetBytes(this.friend_uid), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.friend_uid));
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			tmp = BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += 2;
			this.auth_token = string.Empty;
			byte[] tmpBytes = new byte[tmp];
			Buffer.BlockCopy(byteArray, startOffset + offset, tmpBytes, 0, tmp);
			this.auth_token = System.Text.Encoding.UTF8.GetString(tmpBytes);
			offset += tmp;
			// The 8-byte read needs at least 8 bytes left after the token, so a buffer cut short
			// there makes BitConverter throw.
			this.friend_uid = BitConverter.ToUInt64(byteArray, startOffset + offset);
			offset += 8;
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class ACCEPT_FRIEND_RES : IProtocol 
	{
		public static uint Key = 1163600853;
		
		public int		err;
		
		public ACCEPT_FRIEND_RES() 
		{
			err = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			// Same 8-byte output as the other err-only responses; receivers can tell them apart
			// only by Key.
			stream.Write(BitConverter.GetBytes(this.err), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.err));
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			this.err = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class REFUSE_FRIEND_REQ : IProtocol 
	{
		public static uint Key = 3421632717;
		
		public string		auth_token;
		public ulong		friend_uid;
		
		public REFUSE_FRIEND_REQ() 
		{
			auth_token = string.Empty;
			friend_uid = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			tmp = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(BitConverter.GetBytes(tmp), 0, sizeof(ushort));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, tmp);
			stream.Write(BitConverter.GetBytes(this.friend_uid), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.friend_uid));
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			tmp = BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += 2;
			this.auth_token = string.Empty;
			byte[] tmpBytes = new byte[tmp];
			Buffer.BlockCopy(byteArray, startOffset + offset, tmpBytes, 0, tmp);
			this.auth_token = System.Text.Encoding.UTF8.GetString(tmpBytes);
			offset += tmp;
			// The offset after the token is 10 + token length, so an empty token places friend_uid
			// at startOffset + 10.
			this.friend_uid = BitConverter.ToUInt64(byteArray, startOffset + offset);
			offset += 8;
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class REFUSE_FRIEND_RES : IProtocol 
	{
		public static uint Key = 3421632719;
		
		public int		err;
		
		public REFUSE_FRIEND_RES() 
		{
			err = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			stream.Write(BitConverter.GetBytes(this.err), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.err));
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			// err is the only field and sits at startOffset + 8.
			this.err = BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += 4;
			return offset;
		}
	};
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class DELETE_FRIEND_REQ : IProtocol 
	{
		public static uint Key = 856661686;
		
		public string		auth_token;
		public ulong		friend_uid;
		
		public DELETE_FRIEND_REQ() 
		{
			auth_token = string.Empty;
			friend_uid = 0;
		}
		
		private uint GetKey()
		{
			return Key;
		}
		
		public override bool Encode(MemoryStream stream)
		{
			short tmp = 0;
			stream.Write(BitConverter.GetBytes(Key), 0, sizeof(uint));
			tmp = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(BitConverter.GetBytes(tmp), 0, sizeof(ushort));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, tmp);
			// Encoded size is 4 + 2 + n + 8 bytes for an n-byte token; with an empty token that is
			// 14.
			stream.Write(BitConverter.GetBytes(this.friend_uid), 0, System.Runtime.InteropServices.Marshal.SizeOf(this.friend_uid));
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = 8;
			short tmp = 0;
			tmp = BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += 2;
			this.auth_token = string.Empty;
			byte[] tmpBytes = new byte[tmp];
			Buffer.BlockCopy(byteArray, startOffset + offset, tmpBytes, 0, tmp);
			this.auth_token = System.Text.Encoding.UTF8.GetString(tmpBytes);
			offset += tmp;
			// Returns 18 + n for an n-byte token, counting the 8 skipped bytes, the 2-byte prefix,
			// the token and the ulong.
			this.friend_uid = BitConverter.ToUInt64(byteArray, startOffset + offset);
			offset += 8;
			return offset;
		}
	};
	

}
