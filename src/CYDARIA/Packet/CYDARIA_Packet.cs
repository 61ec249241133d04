/*
 * Defines request, response and notification messages that turn their public fields into bytes and
 * back. Encode appends the type's static Key as four bytes, then each field in declaration order.
 * Numbers are written in host byte order through BitConverter, and strings as an Int16 UTF-8 byte
 * count followed by the bytes. Lists become an Int16 element count followed by each element's own
 * Encode output, and nested records are written by their own Encode. Decode reads the same fields
 * in the same order, starting 8 bytes past startOffset, and returns how far it advanced so a
 * containing message can add that to its running offset. Neither side checks Key, lengths or
 * buffer bounds, so malformed input shows up as exceptions from BitConverter, Buffer.BlockCopy or
 * array allocation.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace CYDARIA.Packet
{
  /// <summary>
  /// Carries only an error code. Encode emits 8 bytes (Key, err), and Decode reads err at
  /// startOffset + 8 and returns 12. The StructLayout attribute plays no part in this wire format,
  /// which comes only from the order of writes in Encode.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class INVITE_FRIEND_TO_TABLE_RES : IProtocol 
	{
		public int err;

		public INVITE_FRIEND_TO_TABLE_RES()
		{
			this.err = 0;
		}

		/// <summary>
		/// Shared by all instances and written first by Encode. Because it is a mutable static,
		/// changing it alters every later encoding of this type. Decode never reads it back.
		/// </summary>
		static public uint Key = 1007274205;
		private uint GetKey(){return Key;}
		/// <summary>
		/// Returns true on every path; a failed write surfaces as an exception from the stream
		/// instead.
		/// </summary>
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(UInt32));
			// Marshal.SizeOf of an int is 4, so exactly the four bytes from GetBytes are written.
			stream.Write(System.BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
 
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			// The fields are expected to start 8 bytes after startOffset, skipping two 4-byte
			// values, while Encode writes only the 4-byte Key ahead of the fields. The returned
			// offset is measured from startOffset and includes those 8 bytes.
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			this.err = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);

			return offset;
		}
	};
  /// <summary>
  /// Same Key-then-err start as the response above, followed by whatever user_info.Encode writes,
  /// so the total length depends on USER_BRIEF_INFO.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class INVITE_FRIEND_TO_TABLE_NOTI : IProtocol 
	{
		public int err;
		public USER_BRIEF_INFO user_info;

		public INVITE_FRIEND_TO_TABLE_NOTI()
		{
			this.err = 0;
		}

		static public uint Key = 3175144941;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(UInt32));
			stream.Write(System.BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
 			user_info.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			this.err = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);
			// Decode always builds a fresh USER_BRIEF_INFO at the absolute position startOffset +
			// offset. It adds that call's return value as the number of bytes consumed.
			this.user_info = new USER_BRIEF_INFO();
			offset += this.user_info.Decode(byteArray, startOffset + offset);

			return offset;
		}
	};
  /// <summary>
  /// After the Key come an Int16 byte count, that many UTF-8 bytes of auth_token, then table_uid as
  /// 8 bytes. For auth_token "abc", Encode writes 4 + 2 + 3 + 8 = 17 bytes.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GET_TABLE_INFO_REQ : IProtocol 
	{
		public string auth_token;
		public ulong table_uid;

		public GET_TABLE_INFO_REQ()
		{
			this.auth_token = string.Empty;
			this.table_uid = 0;
		}

		static public uint Key = 806256926;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(UInt32));
			// The prefix counts UTF-8 bytes, not characters: "é" is one character but two bytes.
			// The cast to short wraps for tokens over 32767 bytes, giving a negative count that
			// stream.Write rejects with an exception.
			varSize = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(varSize), 0, sizeof(Int16));
			// The token is encoded again here, so this call and the length calculation must use
			// the same encoding, or the prefix and the payload would disagree.
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, varSize);
			stream.Write(System.BitConverter.GetBytes(table_uid), 0, Marshal.SizeOf(table_uid));
 
			return true;
		}

		/// <summary>
		/// For auth_token "abc", the length 3 is read at +8 and the token bytes at +10 to +12.
		/// table_uid is read at +13, and 21 is returned.
		/// </summary>
		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			// A negative length read here makes the byte array allocation throw. A length running
			// past the end of the buffer makes BlockCopy throw.
			varSize = System.BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += sizeof(UInt16);
			// auth_token is cleared before the copy, so if the copy throws, the previous value is
			// lost and the field is left empty.
			this.auth_token = string.Empty;
			byte[] auth_tokenByteArray = new byte[varSize];
			System.Buffer.BlockCopy(byteArray, startOffset + offset, auth_tokenByteArray, 0, varSize);
			this.auth_token = System.Text.Encoding.UTF8.GetString(auth_tokenByteArray);
			offset += varSize;
			this.table_uid = System.BitConverter.ToUInt64(byteArray, startOffset + offset);
			offset += sizeof(UInt64);

			return offset;
		}
	};
  /// <summary>
  /// An error code followed by a nested TABLE_INFO. Encode uses a literal 4 for the Key width,
  /// which equals sizeof(UInt32) used elsewhere.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GET_TABLE_INFO_RES : IProtocol 
	{
		public int err;
		public TABLE_INFO table_info;

		public GET_TABLE_INFO_RES()
		{
			this.err = 0;
		}

		static public uint Key = 806256928;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, 4);
			stream.Write(System.BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
 			// The constructor does not assign table_info; within this class only Decode creates
 			// one.
 			table_info.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			this.err = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);
			this.table_info = new TABLE_INFO();
			offset += this.table_info.Decode(byteArray, startOffset + offset);

			return offset;
		}
	};
  /// <summary>
  /// A token plus an on/off flag stored as a 4-byte int. The flag is copied as-is, so any nonzero
  /// value passes through unchanged.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SET_CAMERA_STATE_REQ : IProtocol 
	{
		public string auth_token;
		public int is_camera_on;

		public SET_CAMERA_STATE_REQ()
		{
			this.auth_token = string.Empty;
			this.is_camera_on = 0;
		}

		static public uint Key = 2791633504;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(UInt32));
			varSize = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(varSize), 0, sizeof(Int16));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, varSize);
			stream.Write(System.BitConverter.GetBytes(is_camera_on), 0, Marshal.SizeOf(is_camera_on));
 
			return true;
		}

		/// <summary>
		/// With an empty token, the length 0 is read at +8, nothing is copied, the flag is read at
		/// +10, and 14 is returned.
		/// </summary>
		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			varSize = System.BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += sizeof(Int16);
			this.auth_token = string.Empty;
			byte[] auth_tokenByteArray = new byte[varSize];
			System.Buffer.BlockCopy(byteArray, startOffset + offset, auth_tokenByteArray, 0, varSize);
			this.auth_token = System.Text.Encoding.UTF8.GetString(auth_tokenByteArray);
			offset += varSize;
			this.is_camera_on = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);

			return offset;
		}
	};
  /// <summary>
  /// A bare error-code reply whose Decode returns 12.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SET_CAMERA_STATE_RES : IProtocol 
	{
		public int err;

		public SET_CAMERA_STATE_RES()
		{
			this.err = 0;
		}

		static public uint Key = 2791633506;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(UInt32));
			stream.Write(System.BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
 
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			this.err = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);

			return offset;
		}
	};
  /// <summary>
  /// An error code, then a nested PLAYER_INFO. Decode always assigns a new instance, so a
  /// player_info object held from earlier is not modified by Decode.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class UPDATE_PLAYER_NOTI : IProtocol 
	{
		public int err;
		public PLAYER_INFO player_info;

		public UPDATE_PLAYER_NOTI()
		{
			this.err = 0;
		}

		static public uint Key = 529293485;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(UInt32));
			stream.Write(System.BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
 			player_info.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			this.err = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);
			this.player_info = new PLAYER_INFO();
			offset += this.player_info.Decode(byteArray, startOffset + offset);

			return offset;
		}
	};
  /// <summary>
  /// Carries only the token, so Encode emits 4 + 2 + n bytes for an n-byte UTF-8 token.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GET_DAILY_BONUS_INFO_REQ : IProtocol 
	{
		public string auth_token;

		public GET_DAILY_BONUS_INFO_REQ()
		{
			this.auth_token = string.Empty;
		}

		static public uint Key = 3660690767;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(UInt32));
			varSize = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(varSize), 0, sizeof(Int16));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, varSize);
 
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			varSize = System.BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += sizeof(UInt16);
			this.auth_token = string.Empty;
			byte[] auth_tokenByteArray = new byte[varSize];
			System.Buffer.BlockCopy(byteArray, startOffset + offset, auth_tokenByteArray, 0, varSize);
			this.auth_token = System.Text.Encoding.UTF8.GetString(auth_tokenByteArray);
			offset += varSize;

			return offset;
		}
	};
  /// <summary>
  /// After the Key come err, claim_day, an Int16 count, each DAILY_BONUS_INFO element, then
  /// is_claim. Because is_claim follows the variable-length list, its position is known only after
  /// every element has been decoded.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GET_DAILY_BONUS_INFO_RES : IProtocol 
	{
		public int err;
		public int claim_day;
		/// <summary>
		/// Left null by the constructor, so Encode needs it assigned; Decode always replaces it
		/// with a new list.
		/// </summary>
		public List<DAILY_BONUS_INFO> daily_bonuses;
		public int is_claim;

		public GET_DAILY_BONUS_INFO_RES()
		{
			this.err = 0;
			this.claim_day = 0;
			this.is_claim = 0;
		}

		static public uint Key = 3660690769;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, 4);
			stream.Write(System.BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
			stream.Write(System.BitConverter.GetBytes(claim_day), 0, Marshal.SizeOf(claim_day));
			// The count is stored as Int16, so it round-trips only for lists of up to 32767
			// elements.
			stream.Write(System.BitConverter.GetBytes((short)daily_bonuses.Count), 0, sizeof(Int16));
			foreach(DAILY_BONUS_INFO daily_bonuses_element in daily_bonuses)
			{
				daily_bonuses_element.Encode(stream);
			}
			stream.Write(System.BitConverter.GetBytes(is_claim), 0, Marshal.SizeOf(is_claim));
 
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			this.err = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);
			this.claim_day = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);
			// If each element's Decode returned 10, three elements would be read from +18,
			// is_claim from +48, and 52 would be returned. With zero elements, is_claim is at +18
			// and 22 is returned.
			short daily_bonusesCount = 0;
			daily_bonusesCount = System.BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += sizeof(Int16);
			this.daily_bonuses = new List<DAILY_BONUS_INFO>();
			// A negative count read from the buffer makes this loop run zero times.
			for(int i=0; i<(int)daily_bonusesCount; i++)
			{
				DAILY_BONUS_INFO daily_bonuses_element = new DAILY_BONUS_INFO();
				offset += daily_bonuses_element.Decode(byteArray, startOffset + offset);
				this.daily_bonuses.Add(daily_bonuses_element);
			}
			this.is_claim = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);

			return offset;
		}
	};
  /// <summary>
  /// Same token-only layout as the daily bonus info request; only Key differs.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CLAIM_DAILY_BONUS_REQ : IProtocol 
	{
		public string auth_token;

		public CLAIM_DAILY_BONUS_REQ()
		{
			this.auth_token = string.Empty;
		}

		static public uint Key = 1397756874;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(UInt32));
			varSize = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(varSize), 0, sizeof(Int16));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, varSize);
 
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			varSize = System.BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += sizeof(UInt16);
			this.auth_token = string.Empty;
			byte[] auth_tokenByteArray = new byte[varSize];
			System.Buffer.BlockCopy(byteArray, startOffset + offset, auth_tokenByteArray, 0, varSize);
			this.auth_token = System.Text.Encoding.UTF8.GetString(auth_tokenByteArray);
			offset += varSize;

			return offset;
		}
	};
  /// <summary>
  /// An error code followed by a single DAILY_BONUS_INFO, decoded into a fresh instance.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CLAIM_DAILY_BONUS_RES : IProtocol 
	{
		public int err;
		public DAILY_BONUS_INFO daily_bonus;

		public CLAIM_DAILY_BONUS_RES()
		{
			this.err = 0;
		}

		static public uint Key = 1397756876;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, 4);
			stream.Write(System.BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
 			daily_bonus.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			this.err = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);
			this.daily_bonus = new DAILY_BONUS_INFO();
			offset += this.daily_bonus.Decode(byteArray, startOffset + offset);

			return offset;
		}
	};
  /// <summary>
  /// Token-only request with the same layout as the other auth_token-only messages.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GET_TIME_BONUS_INFO_REQ : IProtocol 
	{
		public string auth_token;

		public GET_TIME_BONUS_INFO_REQ()
		{
			this.auth_token = string.Empty;
		}

		static public uint Key = 4047983179;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(UInt32));
			varSize = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(varSize), 0, sizeof(Int16));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, varSize);
 
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			varSize = System.BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += sizeof(UInt16);
			this.auth_token = string.Empty;
			byte[] auth_tokenByteArray = new byte[varSize];
			System.Buffer.BlockCopy(byteArray, startOffset + offset, auth_tokenByteArray, 0, varSize);
			this.auth_token = System.Text.Encoding.UTF8.GetString(auth_tokenByteArray);
			offset += varSize;

			return offset;
		}
	};
  /// <summary>
  /// Every field has a fixed size, so the layout never varies. err, time_bonus_index, is_mega_bonus
  /// and is_time_bonus sit at +8, +12, +16 and +20, last_time_bonus at +24, chip at +32 and gem at
  /// +40, for a return value of 44. Encode writes 40 bytes: the 4-byte Key plus 36 bytes of fields.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GET_TIME_BONUS_INFO_RES : IProtocol 
	{
		public int err;
		public int time_bonus_index;
		public int is_mega_bonus;
		public int is_time_bonus;
		/// <summary>
		/// Carried as a raw unsigned 64-bit value; no time conversion happens here.
		/// </summary>
		public ulong last_time_bonus;
		public ulong chip;
		public int gem;

		public GET_TIME_BONUS_INFO_RES()
		{
			this.err = 0;
			this.time_bonus_index = 0;
			this.is_mega_bonus = 0;
			this.is_time_bonus = 0;
			this.last_time_bonus = 0;
			this.chip = 0;
			this.gem = 0;
		}

		static public uint Key = 4047983181;
		private uint GetKey(){return Key;}
		/// <summary>
		/// Fields are written in exactly the order Decode reads them, so reordering only one side
		/// shifts every later field.
		/// </summary>
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, 4);
			stream.Write(System.BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
			stream.Write(System.BitConverter.GetBytes(time_bonus_index), 0, Marshal.SizeOf(time_bonus_index));
			stream.Write(System.BitConverter.GetBytes(is_mega_bonus), 0, Marshal.SizeOf(is_mega_bonus));
			stream.Write(System.BitConverter.GetBytes(is_time_bonus), 0, Marshal.SizeOf(is_time_bonus));
			stream.Write(System.BitConverter.GetBytes(last_time_bonus), 0, Marshal.SizeOf(last_time_bonus));
			stream.Write(System.BitConverter.GetBytes(chip), 0, Marshal.SizeOf(chip));
			stream.Write(System.BitConverter.GetBytes(gem), 0, Marshal.SizeOf(gem));
 
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			this.err = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);
			this.time_bonus_index = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);
			this.is_mega_bonus = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);
			this.is_time_bonus = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);
			this.last_time_bonus = System.BitConverter.ToUInt64(byteArray, startOffset + offset);
			offset += sizeof(UInt64);
			this.chip = System.BitConverter.ToUInt64(byteArray, startOffset + offset);
			offset += sizeof(UInt64);
			this.gem = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);

			return offset;
		}
	};
  /// <summary>
  /// Token-only request; only Key distinguishes it on the wire from the other token-only messages.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CLAIM_TIME_BONUS_REQ : IProtocol 
	{
		public string auth_token;

		public CLAIM_TIME_BONUS_REQ()
		{
			this.auth_token = string.Empty;
		}

		static public uint Key = 2607407750;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(UInt32));
			varSize = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(varSize), 0, sizeof(Int16));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, varSize);
 
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			varSize = System.BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += sizeof(UInt16);
			this.auth_token = string.Empty;
			byte[] auth_tokenByteArray = new byte[varSize];
			System.Buffer.BlockCopy(byteArray, startOffset + offset, auth_tokenByteArray, 0, varSize);
			this.auth_token = System.Text.Encoding.UTF8.GetString(auth_tokenByteArray);
			offset += varSize;

			return offset;
		}
	};
  /// <summary>
  /// err, chip and gem are read at +8, +12 and +20, and Decode returns 24. chip is unsigned 64-bit
  /// and gem is signed 32-bit.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CLAIM_TIME_BONUS_RES : IProtocol 
	{
		public int err;
		public ulong chip;
		public int gem;

		public CLAIM_TIME_BONUS_RES()
		{
			this.err = 0;
			this.chip = 0;
			this.gem = 0;
		}

		static public uint Key = 2607407752;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, 4);
			stream.Write(System.BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
			stream.Write(System.BitConverter.GetBytes(chip), 0, Marshal.SizeOf(chip));
			stream.Write(System.BitConverter.GetBytes(gem), 0, Marshal.SizeOf(gem));
 
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			this.err = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);
			this.chip = System.BitConverter.ToUInt64(byteArray, startOffset + offset);
			offset += sizeof(UInt64);
			this.gem = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);

			return offset;
		}
	};
  /// <summary>
  /// Token-only request, laid out like the other auth_token-only messages.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GET_MEGA_BONUS_SPIN_INFO_REQ : IProtocol 
	{
		public string auth_token;

		public GET_MEGA_BONUS_SPIN_INFO_REQ()
		{
			this.auth_token = string.Empty;
		}

		static public uint Key = 1752019567;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(UInt32));
			varSize = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(varSize), 0, sizeof(Int16));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, varSize);
 
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			varSize = System.BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += sizeof(UInt16);
			this.auth_token = string.Empty;
			byte[] auth_tokenByteArray = new byte[varSize];
			System.Buffer.BlockCopy(byteArray, startOffset + offset, auth_tokenByteArray, 0, varSize);
			this.auth_token = System.Text.Encoding.UTF8.GetString(auth_tokenByteArray);
			offset += varSize;

			return offset;
		}
	};
  /// <summary>
  /// An error code, then an Int16 count and that many MEGA_BONUS_INFO elements, with nothing after
  /// the list.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GET_MEGA_BONUS_SPIN_INFO_RES : IProtocol 
	{
		public int err;
		/// <summary>
		/// Null until assigned or decoded. Encode reads spins.Count, so it needs a list.
		/// </summary>
		public List<MEGA_BONUS_INFO> spins;

		public GET_MEGA_BONUS_SPIN_INFO_RES()
		{
			this.err = 0;
		}

		static public uint Key = 1752019569;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, 4);
			stream.Write(System.BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
			// As with daily_bonuses, the short cast limits a round-tripped count to 32767.
			stream.Write(System.BitConverter.GetBytes((short)spins.Count), 0, sizeof(Int16));
			foreach(MEGA_BONUS_INFO spins_element in spins)
			{
				spins_element.Encode(stream);
			}
 
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			this.err = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);
			short spinsCount = 0;
			spinsCount = System.BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += sizeof(Int16);
			this.spins = new List<MEGA_BONUS_INFO>();
			for(int i=0; i<(int)spinsCount; i++)
			{
				MEGA_BONUS_INFO spins_element = new MEGA_BONUS_INFO();
				offset += spins_element.Decode(byteArray, startOffset + offset);
				this.spins.Add(spins_element);
			}

			return offset;
		}
	};
  /// <summary>
  /// Token-only request, laid out like the other auth_token-only messages.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SPIN_MEGA_BONUS_SPIN_REQ : IProtocol 
	{
		public string auth_token;

		public SPIN_MEGA_BONUS_SPIN_REQ()
		{
			this.auth_token = string.Empty;
		}

		static public uint Key = 3395984894;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(UInt32));
			varSize = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(varSize), 0, sizeof(Int16));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, varSize);
 
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			varSize = System.BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += sizeof(UInt16);
			this.auth_token = string.Empty;
			byte[] auth_tokenByteArray = new byte[varSize];
			System.Buffer.BlockCopy(byteArray, startOffset + offset, auth_tokenByteArray, 0, varSize);
			this.auth_token = System.Text.Encoding.UTF8.GetString(auth_tokenByteArray);
			offset += varSize;

			return offset;
		}
	};
  /// <summary>
  /// An error code plus one MEGA_BONUS_INFO, the same element type that
  /// GET_MEGA_BONUS_SPIN_INFO_RES sends as a list.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SPIN_MEGA_BONUS_SPIN_RES : IProtocol 
	{
		public int err;
		public MEGA_BONUS_INFO spin_info;

		public SPIN_MEGA_BONUS_SPIN_RES()
		{
			this.err = 0;
		}

		static public uint Key = 3395984896;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, 4);
			stream.Write(System.BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
 			spin_info.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			this.err = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);
			this.spin_info = new MEGA_BONUS_INFO();
			offset += this.spin_info.Decode(byteArray, startOffset + offset);

			return offset;
		}
	};
  /// <summary>
  /// Four ints follow the token with no count prefix; both Encode and Decode hard-code the length
  /// 4.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SET_CAMERA_INFO_REQ : IProtocol 
	{
		public string auth_token;
		/// <summary>
		/// Allocated by the field initializer. Replacing it with a shorter array makes Encode and
		/// Decode throw IndexOutOfRangeException, and a longer one has only its first four entries
		/// sent or filled.
		/// </summary>
		public int[] camera_info = new int[4];

		public SET_CAMERA_INFO_REQ()
		{
			this.auth_token = string.Empty;
		}

		static public uint Key = 3127183467;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(UInt32));
			varSize = (short)System.Text.Encoding.UTF8.GetBytes(this.auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(varSize), 0, sizeof(Int16));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(this.auth_token), 0, varSize);
			for(int i=0; i<(int)4; i++)
			{
				// Each element is written as 4 bytes in host byte order.
				stream.Write(System.BitConverter.GetBytes(camera_info[i]), 0, 4);
			}
 
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			varSize = System.BitConverter.ToInt16(byteArray, startOffset + offset);
			offset += sizeof(Int16);
			this.auth_token = string.Empty;
			byte[] auth_tokenByteArray = new byte[varSize];
			System.Buffer.BlockCopy(byteArray, startOffset + offset, auth_tokenByteArray, 0, varSize);
			this.auth_token = System.Text.Encoding.UTF8.GetString(auth_tokenByteArray);
			offset += varSize;
			// Decode fills the existing array instead of allocating one. With an empty token, the
			// four values are read at +10, +14, +18 and +22, and 26 is returned.
			for(int i=0; i<4; i++)
			{
				int camera_infoElement = System.BitConverter.ToInt32(byteArray, startOffset + offset);
				this.camera_info[i] = camera_infoElement;
				offset += sizeof(int);
			}

			return offset;
		}
	};
  /// <summary>
  /// Error-only reply with the same layout as SET_CAMERA_STATE_RES apart from its Key.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SET_CAMERA_INFO_RES : IProtocol 
	{
		public int err;

		public SET_CAMERA_INFO_RES()
		{
			this.err = 0;
		}

		static public uint Key = 3127183469;
		private uint GetKey(){return Key;}
		public override bool Encode(System.IO.MemoryStream stream)
		{
			short varSize = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(UInt32));
			stream.Write(System.BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
 
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int offset = sizeof(uint) + sizeof(UInt32)*1;
			short varSize = 0;

			this.err = System.BitConverter.ToInt32(byteArray, startOffset + offset);
			offset += sizeof(int);

			return offset;
		}
	};
}
