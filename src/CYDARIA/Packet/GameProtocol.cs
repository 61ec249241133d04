namespace CYDARIA.Packet
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.IO;

	/// <summary>
	/// 룸 선택 요청 message SELECT_ROOM_REQ
	/// </summary>
	/// <col name="auth_token" type="utf-8 string" isarray="0" version="1,">유저 auth_token</col>
	/// <col name="table_code" type="int32" isarray="0" version="1,">서버가 정하는 방ine enum 값</col>
	/// <SELECT_TABLE_REQ>
	/// 	<field name="auth_token" type="utf-8 string" isarray="0" version="1" comment="유저 auth_token"/>
	/// 	<field name="table_code" type="int32" isarray="0" version="1" comment="서버가 정하는 방 종류에 대한 값"/>
	/// </SELECT_TABLE_REQ>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SELECT_TABLE_REQ: IProtocol
	{
		/// <summary>
		/// Wire layout written by Encode: 4-byte Key, then a 2-byte UTF-8 byte count for
		/// auth_token, the token bytes, then table_code as 4 bytes. With a 5-byte token, Encode
		/// writes 4 + 2 + 5 + 4 = 15 bytes.
		/// </summary>
		public string auth_token;
		public int table_code;

		/// <summary>
		/// Every message is identified on the wire by this 4-byte Key. The matching response key
		/// here is this value plus 2 (2272051283 and 2272051285), and the same +2 pairing holds for
		/// BUY_IN, ENTER_TABLE and EXIT_TABLE. Changing one side breaks dispatch unless the server
		/// changes too.
		/// </summary>
		public static UInt32 Key = 2272051283;

		public SELECT_TABLE_REQ()
		{
			auth_token = string.Empty;
			table_code = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			// BitConverter writes in host byte order, so client and server must agree on it. On
			// the usual little-endian targets the Key's low byte goes first.
			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			// The prefix counts UTF-8 bytes, not characters, so multi-byte characters make it
			// larger than auth_token.Length. The count must fit in Int16 (at most 32767) or the
			// cast wraps.
			size = (Int16)Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(BitConverter.GetBytes(size), 0, 2);
			// The token is encoded a second time here. The write relies on both calls producing
			// the same byte count as the prefix.
			stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, size);

			// Marshal.SizeOf of an int is 4, so this writes exactly the 4 bytes BitConverter
			// produced.
			stream.Write(BitConverter.GetBytes(table_code), 0, Marshal.SizeOf(table_code));

			return true;
		}

		/// <summary>
		/// Decode reads the first field at startOffset + 8, not + 4. It expects 8 bytes in front of
		/// the body, although Encode writes only the 4-byte Key. It returns the end offset relative
		/// to startOffset, including those 8 bytes. With a 5-byte token it returns 8 + 2 + 5 + 4 =
		/// 19.
		/// </summary>
		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			// A negative length makes the array allocation below throw. A length larger than the
			// remaining bytes makes BlockCopy throw. An empty token (length 0) decodes to an empty
			// string.
			len = BitConverter.ToInt16(byteArray, startOffset + write_idx);
			write_idx += 2;
			auth_token = string.Empty;
			Byte[] auth_token_array = new Byte[len];
			Buffer.BlockCopy(byteArray, startOffset + write_idx, auth_token_array, 0, len);
			auth_token = Encoding.UTF8.GetString(auth_token_array);
			// Fields must be read in exactly the order Encode writes them, since no field carries
			// its own tag.
			write_idx += len;

			table_code = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;
			return write_idx;
		}
	}

	/// <summary>
	/// 룸 선택 응답 ack message SELECT_ROOM_RES
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <col name="table_info" type="TABLE_INFO" isarray="0" version="1,">TABLE 정보 값</col>
	/// <SELECT_TABLE_RES>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// 	<field name="table_info" type="TABLE_INFO" version="1" comment="TABLE 정보 값"/>
	/// </SELECT_TABLE_RES>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SELECT_TABLE_RES: IProtocol
	{
		/// <summary>
		/// Layout: Key, 4-byte err, then the nested TABLE_INFO as written by its own Encode.
		/// </summary>
		public int err;
		/// <summary>
		/// This starts null and Encode dereferences it, so it must be assigned before encoding.
		/// </summary>
		public TABLE_INFO table_info = null;

		public static UInt32 Key = 2272051285;

		public SELECT_TABLE_RES()
		{
			err = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			// The nested object appends its bytes directly after err in the same stream.
			table_info.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			// A fresh instance is always created, so any earlier table_info is replaced rather
			// than updated.
			table_info = new TABLE_INFO();
			// The nested Decode's return value is added as the number of bytes it consumed. If
			// that type also counts its own leading header bytes in its return value, the offsets
			// here include them too.
			write_idx += table_info.Decode(byteArray, startOffset + write_idx);
			return write_idx;
		}
	}

	/// <summary>
	/// 참가 요청 message BUY_IN_REQ
	/// </summary>
	/// <col name="auth_token" type="utf-8 string" isarray="0" version="1,">유저 auth_token</col>
	/// <col name="buyin_chip" type="uint64" isarray="0" version="1,">BuyIn 할 칩</col>
	/// <col name="is_auto_rebuy" type="int32" isarray="0" version="1,">Auto Rebuy 수행 (0 또는 1)</col>
	/// <col name="is_auto_topup" type="int32" isarray="0" version="1,">Top UP 수행</col>
	/// <BUY_IN_REQ>
	/// 	<field name="auth_token" type="utf-8 string" isarray="0" version="1" comment="유저 auth_token"/>
	/// 	<field name="buyin_chip" type="uint64" isarray="0" version="1" comment="BuyIn 할 칩"/>
	/// 	<field name="is_auto_rebuy" type="int32" isarray="0" version="1" comment="Auto Rebuy 수행 (0 또는 1)"/>
	/// 	<field name="is_auto_topup" type="int32" isarray="0" version="1" comment="Top UP 수행"/>
	/// </BUY_IN_REQ>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class BUY_IN_REQ: IProtocol
	{
		/// <summary>
		/// Layout: Key, 2-byte length plus the auth_token bytes, 8-byte buyin_chip, then 4 bytes
		/// each for is_auto_rebuy and is_auto_topup. With a 10-byte token, Encode writes 4 + 2 + 10
		/// + 8 + 4 + 4 = 32 bytes.
		/// </summary>
		public string auth_token;
		public UInt64 buyin_chip;
		/// <summary>
		/// Carried as a full int32 flag. The field docs give 0 or 1, but any int is encoded as-is.
		/// </summary>
		public int is_auto_rebuy;
		public int is_auto_topup;

		public static UInt32 Key = 1366943794;

		public BUY_IN_REQ()
		{
			auth_token = string.Empty;
			buyin_chip = 0;
			is_auto_rebuy = 0;
			is_auto_topup = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			size = (Int16)Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(BitConverter.GetBytes(size), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, size);

			// UInt64 takes 8 bytes. Decode reads it back with ToUInt64, so the width must stay in
			// step.
			stream.Write(BitConverter.GetBytes(buyin_chip), 0, Marshal.SizeOf(buyin_chip));

			stream.Write(BitConverter.GetBytes(is_auto_rebuy), 0, Marshal.SizeOf(is_auto_rebuy));

			stream.Write(BitConverter.GetBytes(is_auto_topup), 0, Marshal.SizeOf(is_auto_topup));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			len = BitConverter.ToInt16(byteArray, startOffset + write_idx);
			write_idx += 2;
			auth_token = string.Empty;
			Byte[] auth_token_array = new Byte[len];
			Buffer.BlockCopy(byteArray, startOffset + write_idx, auth_token_array, 0, len);
			auth_token = Encoding.UTF8.GetString(auth_token_array);
			write_idx += len;

			// The offset here depends on len from the token prefix. A wrong prefix shifts every
			// following field.
			buyin_chip = BitConverter.ToUInt64(byteArray, startOffset + write_idx);
			write_idx += 8;

			is_auto_rebuy = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			is_auto_topup = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;
			return write_idx;
		}
	}

	/// <summary>
	/// 참가 요청 ack message BUY_IN_RES
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <BUY_IN_RES>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// </BUY_IN_RES>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class BUY_IN_RES: IProtocol
	{
		/// <summary>
		/// Layout: Key and a 4-byte err only. Decode returns 8 + 4 = 12.
		/// </summary>
		public int err;

		public static UInt32 Key = 1366943796;

		public BUY_IN_RES()
		{
			err = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;
			return write_idx;
		}
	}

	/// <summary>
	/// Table에 참가시 다른 유저에게 전달되는 자신의 정보 BUY_IN_NOTI
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <col name="player_info" type="PLAYER_INFO" isarray="0" version="1,">참가한 유저의 정보</col>
	/// <BUY_IN_NOTI>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// 	<field name="player_info" type="PLAYER_INFO" version="1" comment="참가한 유저의 정보"/>
	/// </BUY_IN_NOTI>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class BUY_IN_NOTI: IProtocol
	{
		/// <summary>
		/// Layout: Key, 4-byte err, then the nested PLAYER_INFO. player_info must be set before
		/// Encode.
		/// </summary>
		public int err;
		public PLAYER_INFO player_info = null;

		public static UInt32 Key = 2159339556;

		public BUY_IN_NOTI()
		{
			err = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			player_info.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			// Replaced on every Decode; the nested reader consumes bytes from right after err.
			player_info = new PLAYER_INFO();
			write_idx += player_info.Decode(byteArray, startOffset + write_idx);
			return write_idx;
		}
	}

	/// <summary>
	/// 룸 참가 요청 message ENTER_ROOM_REQ
	/// </summary>
	/// <col name="auth_token" type="utf-8 string" isarray="0" version="1,">유저 auth_token</col>
	/// <col name="is_reconnect" type="int32" isarray="0" version="1,">0일 경우 일반 룸 입장, 1일 경우 재접속전 자리를 유지하면서 입장</col>
	/// <ENTER_TABLE_REQ>
	/// 	<field name="auth_token" type="utf-8 string" isarray="0" version="1" comment="유저 auth_token"/>
	/// 	<field name="is_reconnect" type="int32" isarray="0" version="1" comment="0일 경우 일반 룸 입장, 1일 경우 재접속전 자리를 유지하면서 입장"/>
	/// </ENTER_TABLE_REQ>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class ENTER_TABLE_REQ: IProtocol
	{
		/// <summary>
		/// Layout: Key, 2-byte length plus auth_token bytes, then 4-byte is_reconnect. The field
		/// docs give 0 for a normal entry and 1 for re-entry keeping the earlier seat.
		/// </summary>
		public string auth_token;
		public int is_reconnect;

		public static UInt32 Key = 3788144081;

		public ENTER_TABLE_REQ()
		{
			auth_token = string.Empty;
			is_reconnect = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			size = (Int16)Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(BitConverter.GetBytes(size), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, size);

			stream.Write(BitConverter.GetBytes(is_reconnect), 0, Marshal.SizeOf(is_reconnect));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			len = BitConverter.ToInt16(byteArray, startOffset + write_idx);
			write_idx += 2;
			// The string is reset first, so even a zero-length token leaves a defined empty value.
			auth_token = string.Empty;
			Byte[] auth_token_array = new Byte[len];
			Buffer.BlockCopy(byteArray, startOffset + write_idx, auth_token_array, 0, len);
			auth_token = Encoding.UTF8.GetString(auth_token_array);
			write_idx += len;

			is_reconnect = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;
			return write_idx;
		}
	}

	/// <summary>
	/// 룸 참가 요청 ack message ENTER_ROOM_RES
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <col name="db_time" type="uint64" isarray="0" version="1,">현재시간</col>
	/// <col name="game_info" type="GAME_INFO" isarray="0" version="1,">Game 정보</col>
	/// <ENTER_TABLE_RES>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// 	<field name="db_time" type="uint64" isarray="0" version="1" comment="현재시간"/>
	/// 	<field name="game_info" type="GAME_INFO" version="1" comment="Game 정보"/>
	/// </ENTER_TABLE_RES>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class ENTER_TABLE_RES: IProtocol
	{
		/// <summary>
		/// Layout: Key, 4-byte err, 8-byte db_time, then the nested GAME_INFO. Decode reaches
		/// game_info at offset 8 + 4 + 8 = 20.
		/// </summary>
		public int err;
		public UInt64 db_time;
		/// <summary>
		/// Null until decoded or assigned. Encode throws if it is still null.
		/// </summary>
		public GAME_INFO game_info = null;

		public static UInt32 Key = 3788144083;

		public ENTER_TABLE_RES()
		{
			err = 0;
			db_time = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			stream.Write(BitConverter.GetBytes(db_time), 0, Marshal.SizeOf(db_time));

			game_info.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			// This must be read as 8 bytes before game_info, matching the order Encode writes.
			db_time = BitConverter.ToUInt64(byteArray, startOffset + write_idx);
			write_idx += 8;

			game_info = new GAME_INFO();
			write_idx += game_info.Decode(byteArray, startOffset + write_idx);
			return write_idx;
		}
	}

	/// <summary>
	/// Exit 요청 message EXIT_TABLE_REQ
	/// </summary>
	/// <col name="auth_token" type="utf-8 string" isarray="0" version="1,">유저 auth_token</col>
	/// <EXIT_TABLE_REQ>
	/// 	<field name="auth_token" type="utf-8 string" isarray="0" version="1" comment="유저 auth_token"/>
	/// </EXIT_TABLE_REQ>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class EXIT_TABLE_REQ: IProtocol
	{
		/// <summary>
		/// Layout: Key followed only by the length-prefixed auth_token. With a 7-byte token, Decode
		/// returns 8 + 2 + 7 = 17.
		/// </summary>
		public string auth_token;

		public static UInt32 Key = 1233891213;

		public EXIT_TABLE_REQ()
		{
			auth_token = string.Empty;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			size = (Int16)Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(BitConverter.GetBytes(size), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, size);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			len = BitConverter.ToInt16(byteArray, startOffset + write_idx);
			write_idx += 2;
			auth_token = string.Empty;
			Byte[] auth_token_array = new Byte[len];
			Buffer.BlockCopy(byteArray, startOffset + write_idx, auth_token_array, 0, len);
			auth_token = Encoding.UTF8.GetString(auth_token_array);
			write_idx += len;
			return write_idx;
		}
	}

	/// <summary>
	/// Exit 요청 ack message EXIT_TABLE_RES
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <EXIT_TABLE_RES>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// </EXIT_TABLE_RES>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class EXIT_TABLE_RES: IProtocol
	{
		/// <summary>
		/// Layout: Key and a 4-byte err. The key is the EXIT_TABLE_REQ key plus 2.
		/// </summary>
		public int err;

		public static UInt32 Key = 1233891215;

		public EXIT_TABLE_RES()
		{
			err = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;
			return write_idx;
		}
	}

	/// <summary>
	/// Table에 유저가 입장 Noti, 자신이 입장했을때에도 Noti를 받는다. ENTER_PLAYER_NOTI
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <col name="player" type="PLAYER_INFO" isarray="0" version="1,">입장한 유저의 Info</col>
	/// <ENTER_PLAYER_NOTI>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// 	<field name="player" type="PLAYER_INFO" version="1" comment="입장한 유저의 Info"/>
	/// </ENTER_PLAYER_NOTI>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class ENTER_PLAYER_NOTI: IProtocol
	{
		/// <summary>
		/// Layout: Key, 4-byte err, then the nested PLAYER_INFO. The field docs say this also
		/// arrives for the local player's own entry.
		/// </summary>
		public int err;
		public PLAYER_INFO player = null;

		public static UInt32 Key = 47914056;

		public ENTER_PLAYER_NOTI()
		{
			err = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			// Encode throws if player was never assigned.
			player.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			player = new PLAYER_INFO();
			write_idx += player.Decode(byteArray, startOffset + write_idx);
			return write_idx;
		}
	}

	/// <summary>
	/// Table에 유저가 퇴장 Noti, 자신이 퇴장했을때에도 Noti를 받는다.(다른 Table로 이동시) EXIT_PLAYER_NOTI
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <col name="player" type="PLAYER_INFO" isarray="0" version="1,">퇴장한 유저의 Info</col>
	/// <EXIT_PLAYER_NOTI>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// 	<field name="player" type="PLAYER_INFO" version="1" comment="퇴장한 유저의 Info"/>
	/// </EXIT_PLAYER_NOTI>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class EXIT_PLAYER_NOTI: IProtocol
	{
		/// <summary>
		/// Same layout as ENTER_PLAYER_NOTI; only the Key tells them apart on the wire.
		/// </summary>
		public int err;
		public PLAYER_INFO player = null;

		public static UInt32 Key = 1605348612;

		public EXIT_PLAYER_NOTI()
		{
			err = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			player.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			// A new PLAYER_INFO is created per Decode, so references held from an earlier message
			// are not changed.
			player = new PLAYER_INFO();
			write_idx += player.Decode(byteArray, startOffset + write_idx);
			return write_idx;
		}
	}

	/// <summary>
	/// Table의 새 게임이 시작되었을때 받는 Noti Msg START_NEW_GAME_NOTI
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <col name="game_info" type="GAME_INFO" isarray="0" version="1,">Game 정보</col>
	/// <START_NEW_GAME_NOTI>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// 	<field name="game_info" type="GAME_INFO" version="1" comment="Game 정보"/>
	/// </START_NEW_GAME_NOTI>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class START_NEW_GAME_NOTI: IProtocol
	{
		/// <summary>
		/// Layout: Key, 4-byte err, then the nested GAME_INFO. It must be set before Encode.
		/// </summary>
		public int err;
		public GAME_INFO game_info = null;

		public static UInt32 Key = 3113385070;

		public START_NEW_GAME_NOTI()
		{
			err = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			game_info.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			game_info = new GAME_INFO();
			write_idx += game_info.Decode(byteArray, startOffset + write_idx);
			return write_idx;
		}
	}

	/// <summary>
	/// Hand Card를 나누어 주면 Table에 있는 유저에게 보내는 Noti 함수 DEAL_HAND_CARD_NOTI
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <col name="seat_no" type="int32" isarray="0" version="1,">Card를 나누어 받은 Player의 Seat Number</col>
	/// <col name="hand" type="HAND_INFO" isarray="0" version="1,">받은 Card 정보</col>
	/// <DEAL_HAND_CARD_NOTI>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// 	<field name="seat_no" type="int32" isarray="0" version="1" comment="Card를 나누어 받은 Player의 Seat Number"/>
	/// 	<field name="hand" type="HAND_INFO" version="1" comment="받은 Card 정보"/>
	/// </DEAL_HAND_CARD_NOTI>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class DEAL_HAND_CARD_NOTI: IProtocol
	{
		/// <summary>
		/// Layout: Key, 4-byte err, 4-byte seat_no, then one nested HAND_INFO. hand must be set
		/// before Encode.
		/// </summary>
		public int err;
		public int seat_no;
		public HAND_INFO hand = null;

		public static UInt32 Key = 1224589671;

		public DEAL_HAND_CARD_NOTI()
		{
			err = 0;
			seat_no = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			stream.Write(BitConverter.GetBytes(seat_no), 0, Marshal.SizeOf(seat_no));

			hand.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			// seat_no must be read before hand, since the nested decoder starts after it at offset
			// 8 + 4 + 4 = 16.
			seat_no = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			hand = new HAND_INFO();
			write_idx += hand.Decode(byteArray, startOffset + write_idx);
			return write_idx;
		}
	}

	/// <summary>
	/// Flop Card를 나누어 주면 Table에 있는 유저에게 보내는 Noti 함수 DEAL_FLOP_CARD_NOTI
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <col name="seat_no" type="int32" isarray="0" version="1,">Card를 나누어 받은 Player의 Seat Number</col>
	/// <col name="hand" type="HAND_INFO" isarray="1" version="1,">Flop Card는 3장을 나누어줌</col>
	/// <DEAL_FLOP_CARD_NOTI>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// 	<field name="seat_no" type="int32" isarray="0" version="1" comment="Card를 나누어 받은 Player의 Seat Number"/>
	/// 	<field name="hand" type="HAND_INFO" arraycount="3" version="1" comment="Flop Card는 3장을 나누어줌"/>
	/// </DEAL_FLOP_CARD_NOTI>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class DEAL_FLOP_CARD_NOTI: IProtocol
	{
		/// <summary>
		/// Layout: Key, err, seat_no, then exactly three HAND_INFO entries with no count prefix.
		/// Both sides rely on the fixed count of 3.
		/// </summary>
		public int err;
		public int seat_no;
		/// <summary>
		/// The array is allocated with three null slots. Every slot must be filled before Encode,
		/// or the loop throws on the first empty one.
		/// </summary>
		public HAND_INFO[] hand = new HAND_INFO[3];

		public static UInt32 Key = 2900267805;

		public DEAL_FLOP_CARD_NOTI()
		{
			err = 0;
			seat_no = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			stream.Write(BitConverter.GetBytes(seat_no), 0, Marshal.SizeOf(seat_no));

			// The loop bound is hard-coded to 3 rather than hand.Length, so a larger array writes
			// only its first three entries. A smaller one throws.
			for ( int no = 0; no < 3; no++)
			{
				hand[no].Encode(stream);
			}

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			seat_no = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			// Exactly three entries are always read. Each one starts where the previous nested
			// Decode said it ended.
			for ( int index = 0; index < 3; index++)
			{
				HAND_INFO hand_0 = new HAND_INFO();
				write_idx += hand_0.Decode(byteArray, startOffset + write_idx);
				// Slots are overwritten in place, so the array object itself is reused across
				// Decode calls.
				hand[index] = hand_0;
			}
			return write_idx;
		}
	}

	/// <summary>
	/// Turn Card를 나누어 주면 Table에 있는 유저에게 보내는 Noti 함수 DEAL_TURN_CARD_NOTI
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <col name="seat_no" type="int32" isarray="0" version="1,">Card를 나누어 받은 Player의 Seat Number</col>
	/// <col name="hand" type="HAND_INFO" isarray="0" version="1,">Turn Card는 1장을 나누어줌</col>
	/// <DEAL_TURN_CARD_NOTI>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// 	<field name="seat_no" type="int32" isarray="0" version="1" comment="Card를 나누어 받은 Player의 Seat Number"/>
	/// 	<field name="hand" type="HAND_INFO" version="1" comment="Turn Card는 1장을 나누어줌"/>
	/// </DEAL_TURN_CARD_NOTI>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class DEAL_TURN_CARD_NOTI: IProtocol
	{
		/// <summary>
		/// Same layout as DEAL_HAND_CARD_NOTI with a single HAND_INFO; only the Key differs.
		/// </summary>
		public int err;
		public int seat_no;
		public HAND_INFO hand = null;

		public static UInt32 Key = 1020902677;

		public DEAL_TURN_CARD_NOTI()
		{
			err = 0;
			seat_no = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			stream.Write(BitConverter.GetBytes(seat_no), 0, Marshal.SizeOf(seat_no));

			hand.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			seat_no = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			hand = new HAND_INFO();
			write_idx += hand.Decode(byteArray, startOffset + write_idx);
			return write_idx;
		}
	}

	/// <summary>
	/// River Card를 나누어 주면 Table에 있는 유저에게 보내는 Noti 함수 DEAL_RIVER_CARD_NOTI
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <col name="seat_no" type="int32" isarray="0" version="1,">Card를 나누어 받은 Player의 Seat Number</col>
	/// <col name="hand" type="HAND_INFO" isarray="0" version="1,">River Card는 1장을 나누어줌</col>
	/// <DEAL_RIVER_CARD_NOTI>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// 	<field name="seat_no" type="int32" isarray="0" version="1" comment="Card를 나누어 받은 Player의 Seat Number"/>
	/// 	<field name="hand" type="HAND_INFO" version="1" comment="River Card는 1장을 나누어줌"/>
	/// </DEAL_RIVER_CARD_NOTI>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class DEAL_RIVER_CARD_NOTI: IProtocol
	{
		/// <summary>
		/// Same layout as DEAL_TURN_CARD_NOTI. The Key alone identifies a river card.
		/// </summary>
		public int err;
		public int seat_no;
		public HAND_INFO hand = null;

		public static UInt32 Key = 727786196;

		public DEAL_RIVER_CARD_NOTI()
		{
			err = 0;
			seat_no = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			stream.Write(BitConverter.GetBytes(seat_no), 0, Marshal.SizeOf(seat_no));

			hand.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			seat_no = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			hand = new HAND_INFO();
			write_idx += hand.Decode(byteArray, startOffset + write_idx);
			return write_idx;
		}
	}

	/// <summary>
	/// Table의 현재 Game Pharse가 Bet 상태로 이동하면 서버에서 보내는 Noti Msg BET_START_NOTI
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <col name="seat_no" type="int32" isarray="0" version="1,">Current Bet 할 Player Seat No</col>
	/// <col name="available_bet_states" type="int32" isarray="1" version="1,">선택 가능한 Bet Pharse
	/// BET_PHARSE_CHECK = 0
	/// BET_PHARSE_CALL = 1
	/// BET_PHARSE_FOLD = 2
	/// BET_PHARSE_RAISE = 3
	/// BET_PHARSE_ALLIN = 4</col>
	/// <col name="bet_end_time" type="uint64" isarray="0" version="1,">Bet 제한 시간</col>
	/// <BET_START_NOTI>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// 	<field name="seat_no" type="int32" isarray="0" version="1" comment="Current Bet 할 Player Seat No"/>
	/// 	<field name="available_bet_states" type="int32" isarray="1" version="1" comment="선택 가능한 Bet Pharse
	/// BET_PHARSE_CHECK = 0
	/// BET_PHARSE_CALL = 1
	/// BET_PHARSE_FOLD = 2
	/// BET_PHARSE_RAISE = 3
	/// BET_PHARSE_ALLIN = 4"/>
	/// 	<field name="bet_end_time" type="uint64" isarray="0" version="1" comment="Bet 제한 시간"/>
	/// </BET_START_NOTI>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class BET_START_NOTI: IProtocol
	{
		/// <summary>
		/// Layout: Key, err, seat_no, a 2-byte count with that many 4-byte ints, then 8-byte
		/// bet_end_time. With 2 states the list part takes 2 + 8 = 10 bytes, and Decode returns 8 +
		/// 4 + 4 + 10 + 8 = 34.
		/// </summary>
		public int err;
		public int seat_no;
		/// <summary>
		/// Null by default, and Encode reads Count, so it must be assigned before encoding. An
		/// empty list encodes as a count of 0 with no entries.
		/// </summary>
		public List<int> available_bet_states = null;
		public UInt64 bet_end_time;

		public static UInt32 Key = 1019838054;

		public BET_START_NOTI()
		{
			err = 0;
			seat_no = 0;
			bet_end_time = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			stream.Write(BitConverter.GetBytes(seat_no), 0, Marshal.SizeOf(seat_no));

			// The count is cast to Int16, so lists over 32767 entries wrap. Decode trusts this
			// count to know how many ints follow.
			stream.Write(BitConverter.GetBytes((Int16)available_bet_states.Count), 0, 2);
			foreach ( int available_bet_states_SUB in available_bet_states )
			{
				stream.Write(BitConverter.GetBytes(available_bet_states_SUB), 0, Marshal.SizeOf(available_bet_states_SUB));
			}

			stream.Write(BitConverter.GetBytes(bet_end_time), 0, Marshal.SizeOf(bet_end_time));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			seat_no = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			// A zero or negative count produces an empty list, because the loop body never runs.
			Int16 available_bet_states_count = 0;
			available_bet_states_count = BitConverter.ToInt16(byteArray, startOffset + write_idx);
			write_idx += 2;
			// A new list is built on each Decode rather than cleared, so earlier references keep
			// their old contents.
			available_bet_states = new List<int>();
			for ( int available_bet_states_index = 0; available_bet_states_index < available_bet_states_count; available_bet_states_index++)
			{
				int available_bet_states_0 = BitConverter.ToInt32(byteArray, startOffset + write_idx);
				available_bet_states.Add(available_bet_states_0);
				write_idx += 4;
			}

			// This is read only after the variable-length list, so its offset depends on the
			// decoded count.
			bet_end_time = BitConverter.ToUInt64(byteArray, startOffset + write_idx);
			write_idx += 8;
			return write_idx;
		}
	}

	/// <summary>
	/// Bet를 하는 클라이언트가 보내는 Req Msg BET_REQ
	/// </summary>
	/// <col name="auth_token" type="utf-8 string" isarray="0" version="1,">유저 auth_token</col>
	/// <col name="selected_bet_state" type="int32" isarray="0" version="1,">BET_START_NOTI Noti Msg에 들어 있는 available_bet_states 값 중 하나 선택</col>
	/// <col name="bet_chip" type="uint64" isarray="0" version="1,">선택 가능한 Bet Pharse
	/// BET_PHARSE_CHECK = 0
	/// BET_PHARSE_CALL = 1
	/// BET_PHARSE_FOLD = 2
	/// BET_PHARSE_RAISE = 3
	/// BET_PHARSE_ALLIN = 4
	/// 
	/// selected_bet_state 값 BET_PHARSE_CHECK 인 경우 bet_chip 값 0
	/// selected_bet_state 값 BET_PHARSE_CALL 인 경우 Client에서 계산한 call chip 값
	/// selected_bet_state 값 BET_PHARSE_FOLD 인 경우 bet_chip 값 0
	/// selected_bet_state 값 BET_PHARSE_RAISE 인 경우 raise bet chip 값
	/// selected_bet_state 값 BET_PHARSE_ALLIN 인 경우 chip + bet_chip 값
	/// 
	/// Raise 값은 BET_START_NOTI Noti message에 bet_pharse struct BET_STATE_INFO 값이 있다.
	/// 그 값을 계산해서 bet_chip에 넣어주기.</col>
	/// <BET_REQ>
	/// 	<field name="auth_token" type="utf-8 string" isarray="0" version="1" comment="유저 auth_token"/>
	/// 	<field name="selected_bet_state" type="int32" isarray="0" version="1" comment="BET_START_NOTI Noti Msg에 들어 있는 available_bet_states 값 중 하나 선택"/>
	/// 	<field name="bet_chip" type="uint64" isarray="0" version="1" comment="선택 가능한 Bet Pharse
	/// BET_PHARSE_CHECK = 0
	/// BET_PHARSE_CALL = 1
	/// BET_PHARSE_FOLD = 2
	/// BET_PHARSE_RAISE = 3
	/// BET_PHARSE_ALLIN = 4

	/// selected_bet_state 값 BET_PHARSE_CHECK 인 경우 bet_chip 값 0
	/// selected_bet_state 값 BET_PHARSE_CALL 인 경우 Client에서 계산한 call chip 값
	/// selected_bet_state 값 BET_PHARSE_FOLD 인 경우 bet_chip 값 0
	/// selected_bet_state 값 BET_PHARSE_RAISE 인 경우 raise bet chip 값
	/// selected_bet_state 값 BET_PHARSE_ALLIN 인 경우 chip + bet_chip 값

	/// Raise 값은 BET_START_NOTI Noti message에 bet_pharse struct BET_STATE_INFO 값이 있다.
	/// 그 값을 계산해서 bet_chip에 넣어주기."/>
	/// </BET_REQ>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class BET_REQ: IProtocol
	{
		/// <summary>
		/// Layout: Key, length-prefixed auth_token, 4-byte selected_bet_state, then 8-byte
		/// bet_chip. The field docs tie bet_chip to the chosen state, for example 0 for check and
		/// fold.
		/// </summary>
		public string auth_token;
		public int selected_bet_state;
		public UInt64 bet_chip;

		public static UInt32 Key = 2203894503;

		public BET_REQ()
		{
			auth_token = string.Empty;
			selected_bet_state = 0;
			bet_chip = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			size = (Int16)Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(BitConverter.GetBytes(size), 0, 2);
			stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, size);

			// The value is sent as a plain int32. Nothing here checks it against the
			// available_bet_states from BET_START_NOTI.
			stream.Write(BitConverter.GetBytes(selected_bet_state), 0, Marshal.SizeOf(selected_bet_state));

			stream.Write(BitConverter.GetBytes(bet_chip), 0, Marshal.SizeOf(bet_chip));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			len = BitConverter.ToInt16(byteArray, startOffset + write_idx);
			write_idx += 2;
			auth_token = string.Empty;
			Byte[] auth_token_array = new Byte[len];
			Buffer.BlockCopy(byteArray, startOffset + write_idx, auth_token_array, 0, len);
			auth_token = Encoding.UTF8.GetString(auth_token_array);
			write_idx += len;

			selected_bet_state = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			bet_chip = BitConverter.ToUInt64(byteArray, startOffset + write_idx);
			write_idx += 8;
			return write_idx;
		}
	}

	/// <summary>
	/// 유저가 Bet 선택 후 다른 유저에게 뿌려주는 Noti Msg BET_NOTI
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <col name="seat_no" type="int32" isarray="0" version="1,">현재 Bet pharse 를 실행중인 Player Seat No</col>
	/// <col name="bet_state" type="int32" isarray="0" version="1,">Bet 타입 체크
	/// BET_PHARSE_NONE = -1
	/// BET_PHARSE_CHECK = 0
	/// BET_PHARSE_CALL = 1
	/// BET_PHARSE_FOLD = 2
	/// BET_PHARSE_RAISE = 3
	/// BET_PHARSE_ALLIN = 4</col>
	/// <col name="bet_chip" type="uint64" isarray="0" version="1,">Bet Chip 정보</col>
	/// <col name="game_info" type="GAME_INFO" isarray="0" version="1,">Game 정보</col>
	/// <BET_NOTI>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// 	<field name="seat_no" type="int32" isarray="0" version="1" comment="현재 Bet pharse 를 실행중인 Player Seat No"/>
	/// 	<field name="bet_state" type="int32" isarray="0" version="1" comment="Bet 타입 체크
	/// BET_PHARSE_NONE = -1
	/// BET_PHARSE_CHECK = 0
	/// BET_PHARSE_CALL = 1
	/// BET_PHARSE_FOLD = 2
	/// BET_PHARSE_RAISE = 3
	/// BET_PHARSE_ALLIN = 4"/>
	/// 	<field name="bet_chip" type="uint64" isarray="0" version="1" comment="Bet Chip 정보"/>
	/// 	<field name="game_info" type="GAME_INFO" version="1" comment="Game 정보"/>
	/// </BET_NOTI>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class BET_NOTI: IProtocol
	{
		/// <summary>
		/// Layout: Key, err, seat_no, bet_state (4 bytes each), 8-byte bet_chip, then the nested
		/// GAME_INFO. game_info starts at decode offset 8 + 12 + 8 = 28.
		/// </summary>
		public int err;
		public int seat_no;
		/// <summary>
		/// The field docs list -1 (none) in addition to 0 to 4. It is carried as a signed int32, so
		/// -1 round-trips.
		/// </summary>
		public int bet_state;
		public UInt64 bet_chip;
		public GAME_INFO game_info = null;

		public static UInt32 Key = 4008909177;

		public BET_NOTI()
		{
			err = 0;
			seat_no = 0;
			bet_state = 0;
			bet_chip = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			stream.Write(BitConverter.GetBytes(seat_no), 0, Marshal.SizeOf(seat_no));

			stream.Write(BitConverter.GetBytes(bet_state), 0, Marshal.SizeOf(bet_state));

			stream.Write(BitConverter.GetBytes(bet_chip), 0, Marshal.SizeOf(bet_chip));

			// Encode throws if game_info is null.
			game_info.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			seat_no = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			bet_state = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			bet_chip = BitConverter.ToUInt64(byteArray, startOffset + write_idx);
			write_idx += 8;

			game_info = new GAME_INFO();
			write_idx += game_info.Decode(byteArray, startOffset + write_idx);
			return write_idx;
		}
	}

	/// <summary>
	/// Bet Pharse가 종료됬을때 Table에 있는 유저에게 보내는 Noti Msg BET_FINISH_NOTI
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <col name="bet_state" type="int32" isarray="0" version="1,">Bet 타입 체크
	/// BET_PHARSE_CHECK = 0
	/// BET_PHARSE_CALL = 1
	/// BET_PHARSE_FOLD = 2
	/// BET_PHARSE_RAISE = 3
	/// BET_PHARSE_ALLIN = 4</col>
	/// <BET_FINISH_NOTI>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// 	<field name="bet_state" type="int32" isarray="0" version="1" comment="Bet 타입 체크
	/// BET_PHARSE_CHECK = 0
	/// BET_PHARSE_CALL = 1
	/// BET_PHARSE_FOLD = 2
	/// BET_PHARSE_RAISE = 3
	/// BET_PHARSE_ALLIN = 4"/>
	/// </BET_FINISH_NOTI>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class BET_FINISH_NOTI: IProtocol
	{
		/// <summary>
		/// Layout: Key, 4-byte err, 4-byte bet_state. Decode returns 8 + 4 + 4 = 16.
		/// </summary>
		public int err;
		public int bet_state;

		public static UInt32 Key = 4267915513;

		public BET_FINISH_NOTI()
		{
			err = 0;
			bet_state = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			stream.Write(BitConverter.GetBytes(bet_state), 0, Marshal.SizeOf(bet_state));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			bet_state = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;
			return write_idx;
		}
	}

	/// <summary>
	/// Table 에 있는 Player들에게 ShowDown 결과 Noti message 
	/// </summary>
	/// <col name="err" type="int32" isarray="0" version="1,">Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌</col>
	/// <col name="showdown_players" type="SHOWDOWN_PLAYER_INFO" isarray="1" version="1,">ShowDown한 플레이어 정보</col>
	/// <col name="showdown_pots" type="SHOWDOWN_POT_INFO" isarray="1" version="1,">ShowDown한 Pot 정보</col>
	/// <SHOWDOWN_NOTI>
	/// 	<field name="err" type="int32" isarray="0" version="1" comment="Error define에 들어 있는 error code 값 를 4바이트 데이터로 적어줌"/>
	/// 	<field name="showdown_players" type="SHOWDOWN_PLAYER_INFO" arraycount="9" version="1" comment="ShowDown한 플레이어 정보"/>
	/// 	<field name="showdown_pots" type="SHOWDOWN_POT_INFO" isarray="1" version="1" comment="ShowDown한 Pot 정보"/>
	/// </SHOWDOWN_NOTI>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SHOWDOWN_NOTI: IProtocol
	{
		/// <summary>
		/// Layout: Key, err, exactly nine SHOWDOWN_PLAYER_INFO entries with no count, then a 2-byte
		/// count and that many SHOWDOWN_POT_INFO entries.
		/// </summary>
		public int err;
		/// <summary>
		/// Nine slots, all null at construction. Each must be filled before Encode, including seats
		/// with no player, since all nine are always written.
		/// </summary>
		public SHOWDOWN_PLAYER_INFO[] showdown_players = new SHOWDOWN_PLAYER_INFO[9];
		/// <summary>
		/// Null by default, and Encode reads Count, so assign at least an empty list before
		/// encoding.
		/// </summary>
		public List<SHOWDOWN_POT_INFO> showdown_pots = null;

		public static UInt32 Key = 867165047;

		public SHOWDOWN_NOTI()
		{
			err = 0;
		}

		private UInt32 GetKey() { return Key; }

		public override bool Encode(MemoryStream stream)
		{
			Int16 size = 0;

			stream.Write(BitConverter.GetBytes(Key), 0, 4);

			stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));

			// The bound is the literal 9, not the array length, so the fixed part of the layout
			// stays the same whatever array is assigned.
			for ( int no = 0; no < 9; no++)
			{
				showdown_players[no].Encode(stream);
			}

			// Only the pot list carries a count, cast to Int16. The player block before it has no
			// prefix, so its nine entries must be consumed first.
			stream.Write(BitConverter.GetBytes((Int16)showdown_pots.Count), 0, 2);
			foreach ( SHOWDOWN_POT_INFO showdown_pots_SUB in showdown_pots )
			{
				showdown_pots_SUB.Encode(stream);
			}

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int write_idx = 8;
			Int16 len = 0;

			err = BitConverter.ToInt32(byteArray, startOffset + write_idx);
			write_idx += 4;

			// Nine player entries are always read. Their total size comes from their own Decode
			// return values, so the pot count is found only after them.
			for ( int index = 0; index < 9; index++)
			{
				SHOWDOWN_PLAYER_INFO showdown_players_0 = new SHOWDOWN_PLAYER_INFO();
				write_idx += showdown_players_0.Decode(byteArray, startOffset + write_idx);
				showdown_players[index] = showdown_players_0;
			}

			Int16 showdown_pots_count = 0;
			showdown_pots_count = BitConverter.ToInt16(byteArray, startOffset + write_idx);
			write_idx += 2;
			// Built fresh each Decode. A count of 0 or less gives an empty list.
			showdown_pots = new List<SHOWDOWN_POT_INFO>();
			for ( int showdown_pots_index = 0; showdown_pots_index < showdown_pots_count; showdown_pots_index++)
			{
				SHOWDOWN_POT_INFO showdown_pots_0 = new SHOWDOWN_POT_INFO();
				write_idx += showdown_pots_0.Decode(byteArray, startOffset + write_idx);
				showdown_pots.Add(showdown_pots_0);
			}
			return write_idx;
		}
	}
}
