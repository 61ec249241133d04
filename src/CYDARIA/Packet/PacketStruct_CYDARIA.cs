/*
 * Defines message classes for friend, gift, daily-ranking, mission and table traffic, each turning
 * its public fields into bytes with Encode and back with Decode. Encode writes the class's static
 * Key as a uint, then each field in declaration order: ints, longs and ulongs as raw BitConverter
 * bytes, strings as a short UTF-8 byte count followed by those bytes, the one list as a short
 * element count followed by each element, and nested info objects through their own Encode. Decode
 * skips 8 bytes from startOffset, reads the same fields in the same order, and returns the offset
 * reached. Enclosing Decode calls add that returned length to their running offset, so nested
 * objects and list elements chain one after another with no padding. In each request/response pair
 * shown, the response Key is the request Key plus 2.
 */
using System.Collections.Generic;
using System.IO;

namespace CYDARIA.Packet {

   //delete friend
	[System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class DELETE_FRIEND_RES : IProtocol {

		/// <summary>
		/// Written as the first four bytes of every Encode; Decode never reads it back and simply
		/// starts at offset 8.
		/// </summary>
		public static uint Key = 856661688;

        /// <summary>
        /// Signed 4-byte field that makes up the whole body, so Encode emits 8 bytes in total, 4
        /// for the Key and 4 for err.
        /// </summary>
        public int err;

		public DELETE_FRIEND_RES() {

			err = 0;
		}

		/// <summary>
		/// Private and not an override, and nothing in this class calls it, so other code reads the
		/// public static Key directly.
		/// </summary>
		uint GetKey()
		{
			return Key;
		}

		/// <summary>
		/// Appends at the stream's current position without resetting or flushing it.
		/// Marshal.SizeOf on the boxed int gives 4, so exactly the bytes BitConverter produced are
		/// written. Returns true in every class here, so a failure shows up only as an exception.
		/// </summary>
		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			stream.Write(System.BitConverter.GetBytes(err), 0, System.Runtime.InteropServices.Marshal.SizeOf(err));

			return true;
		}

		/// <summary>
		/// Reads err at startOffset + 8 and returns 12, the bytes consumed counted from startOffset
		/// including the skipped 8. BitConverter uses host byte order, so both ends must share it.
		/// A buffer shorter than startOffset + 12 makes ToInt32 throw.
		/// </summary>
		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			// The first 8 bytes are skipped unread, but the returned offset still counts them.
			int off = 8;
			short slen = 0;

			err = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);

			return off;
		}


	}

	//update friend
	[System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class UPDATE_FRIEND_NOTI : IProtocol {

		/// <summary>
		/// Notification laid out as err, noti_type and one nested FRIEND_INFO, in that wire order.
		/// </summary>
		public static uint Key = 3306128216;

        public int err;
		public int noti_type;

		/// <summary>
		/// The constructor leaves this at its default, and Encode calls friend_info.Encode
		/// directly, so a caller building this message must assign it first. Decode always replaces
		/// it with a new instance.
		/// </summary>
		public FRIEND_INFO friend_info;

		public UPDATE_FRIEND_NOTI() {

			err = 0;
			noti_type = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			// Field order here must match Decode exactly, because nothing on the wire names the
			// fields; reordering either side misaligns everything after.
			stream.Write(System.BitConverter.GetBytes(err), 0, System.Runtime.InteropServices.Marshal.SizeOf(err));

			stream.Write(System.BitConverter.GetBytes(noti_type), 0, System.Runtime.InteropServices.Marshal.SizeOf(noti_type));

			friend_info.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			err = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);

			noti_type = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);

			this.friend_info = new FRIEND_INFO();
			// err sits at offset 8, noti_type at 12, and the nested object starts at startOffset +
			// 16. Adding the nested Decode's return value to off gives a correct total only if
			// that value is the count of bytes it consumed from the position passed in.
			off += this.friend_info.Decode(byteArray, startOffset + off);

			return off;
		}


	}

    //update gift
    [System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class UPDATE_GIFT_NOTI : IProtocol {

		/// <summary>
		/// Same layout as the friend notification with GIFT_INFO in place of FRIEND_INFO: err at
		/// offset 8, noti_type at 12, and the nested gift from 16.
		/// </summary>
		public static uint Key = 3158419146;

        public int err;
		public int noti_type;

		/// <summary>
		/// Not set by the constructor. Encode calls gift_info.Encode directly, so gift_info must be
		/// assigned before encoding.
		/// </summary>
		public GIFT_INFO gift_info;

		public UPDATE_GIFT_NOTI() {

			err = 0;
			noti_type = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			stream.Write(System.BitConverter.GetBytes(err), 0, System.Runtime.InteropServices.Marshal.SizeOf(err));

			stream.Write(System.BitConverter.GetBytes(noti_type), 0, System.Runtime.InteropServices.Marshal.SizeOf(noti_type));

			gift_info.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			err = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);

			noti_type = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);

			// A fresh GIFT_INFO is built on every decode, so any gift_info object held earlier is
			// replaced rather than updated.
			this.gift_info = new GIFT_INFO();
			off += this.gift_info.Decode(byteArray, startOffset + off);

			return off;
		}


	}

    //claim chip gift
    [System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class CLAIM_GIFT_REQ : IProtocol {

		/// <summary>
		/// Request whose body is a length-prefixed auth_token followed by the 8-byte gift_uid.
		/// </summary>
		public static uint Key = 671997563;

		public string auth_token;
		public ulong gift_uid;

		public CLAIM_GIFT_REQ() {

			auth_token = string.Empty;
			gift_uid = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			// The prefix is the UTF-8 byte count, not the character count, so a one-character
			// token "é" gives slen 2. Only tokens up to 32767 bytes round-trip, because longer
			// ones wrap when cast to short.
			slen = (short)System.Text.Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(slen), 0, sizeof(short));
			// GetBytes is called a second time instead of reusing the first array. Both calls
			// produce the same bytes, so slen matches what is written.
			stream.Write(System.Text.Encoding.UTF8.GetBytes(auth_token), 0, slen);

			// Example: token "abc" makes this Encode write 4 + 2 + 3 + 8 = 17 bytes.
			stream.Write(System.BitConverter.GetBytes(gift_uid), 0, System.Runtime.InteropServices.Marshal.SizeOf(gift_uid));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			// The length is read at startOffset + 8. A negative value makes the byte array
			// allocation below throw.
			slen = System.BitConverter.ToInt16(byteArray, startOffset + off);
			off += sizeof(short);

			this.auth_token = string.Empty;
			byte[] authTokenbyteArray = new byte[slen];
			// BlockCopy throws if fewer than slen bytes follow the prefix, so a truncated buffer
			// fails here instead of yielding a short token.
			System.Buffer.BlockCopy(byteArray, startOffset + off, authTokenbyteArray, 0, slen);
			this.auth_token = System.Text.Encoding.UTF8.GetString(authTokenbyteArray);
			off += slen;


			// With token "abc", gift_uid is read at startOffset + 13 and Decode returns 21.
			gift_uid = System.BitConverter.ToUInt64(byteArray, startOffset + off);
			off += sizeof(ulong);
			return off;
		}


	}

	/// <summary>
	/// Response body is err then gift_chip, 12 bytes after the Key. Decode reads them at
	/// startOffset + 8 and startOffset + 12 and returns 20.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class CLAIM_GIFT_RES : IProtocol {

		public static uint Key = 671997565;

		public int err;
		public ulong gift_chip;

		public CLAIM_GIFT_RES() {

			err = 0;
			gift_chip = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			stream.Write(System.BitConverter.GetBytes(err), 0, System.Runtime.InteropServices.Marshal.SizeOf(err));
			stream.Write(System.BitConverter.GetBytes(gift_chip), 0, System.Runtime.InteropServices.Marshal.SizeOf(gift_chip));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			err = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);

			gift_chip = System.BitConverter.ToUInt64(byteArray, startOffset + off);
			off += sizeof(ulong);
			return off;
		}


	}

    //send chip gift
    [System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class SEND_GIFT_REQ : IProtocol {

		/// <summary>
		/// Same wire shape as CLAIM_GIFT_REQ, with friend_uid in the 8-byte slot after the token.
		/// </summary>
		public static uint Key = 1823165663;

		public string auth_token;
		public ulong friend_uid;

		public SEND_GIFT_REQ() {

			auth_token = string.Empty;
			friend_uid = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			// An empty auth_token, the constructor default, encodes as a zero prefix with no bytes
			// and decodes back to an empty string.
			slen = (short)System.Text.Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(slen), 0, sizeof(short));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(auth_token), 0, slen);

			stream.Write(System.BitConverter.GetBytes(friend_uid), 0, System.Runtime.InteropServices.Marshal.SizeOf(friend_uid));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			slen = System.BitConverter.ToInt16(byteArray, startOffset + off);
			off += sizeof(short);

			this.auth_token = string.Empty;
			byte[] authTokenbyteArray = new byte[slen];
			System.Buffer.BlockCopy(byteArray, startOffset + off, authTokenbyteArray, 0, slen);
			this.auth_token = System.Text.Encoding.UTF8.GetString(authTokenbyteArray);
			off += slen;


			// The uid follows the token bytes directly, so its position moves with slen:
			// startOffset + 10 + slen.
			friend_uid = System.BitConverter.ToUInt64(byteArray, startOffset + off);
			off += sizeof(ulong);
			return off;
		}


	}

	[System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class SEND_GIFT_RES : IProtocol {

		/// <summary>
		/// Identical layout to CLAIM_GIFT_RES; only the Key tells the two apart on the wire.
		/// </summary>
		public static uint Key = 1823165665;

		public int err;
		public ulong gift_chip;

		public SEND_GIFT_RES() {

			err = 0;
			gift_chip = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			stream.Write(System.BitConverter.GetBytes(err), 0, System.Runtime.InteropServices.Marshal.SizeOf(err));
			stream.Write(System.BitConverter.GetBytes(gift_chip), 0, System.Runtime.InteropServices.Marshal.SizeOf(gift_chip));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			err = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);

			gift_chip = System.BitConverter.ToUInt64(byteArray, startOffset + off);
			off += sizeof(ulong);
			return off;
		}


	}

    //get daily ranking

    [System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class GET_DAILY_RANKING_REQ : IProtocol {
        
		/// <summary>
		/// Request body is a length-prefixed auth_token followed by the 8-byte daily_ranking_uid.
		/// </summary>
		public static uint Key = 1758105863;
        
		public string auth_token;
		public ulong daily_ranking_uid;

		public GET_DAILY_RANKING_REQ() {

			this.auth_token = string.Empty;
			daily_ranking_uid = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			slen = (short)System.Text.Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(slen), 0, sizeof(short));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(auth_token), 0, slen);

			stream.Write(System.BitConverter.GetBytes(daily_ranking_uid), 0, System.Runtime.InteropServices.Marshal.SizeOf(daily_ranking_uid));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			slen = System.BitConverter.ToInt16(byteArray, startOffset + off);
			off += sizeof(short);

			this.auth_token = string.Empty;
			byte[] auth_tokenbyteArray = new byte[slen];

			System.Buffer.BlockCopy(byteArray, startOffset + off, auth_tokenbyteArray, 0, slen);
			this.auth_token = System.Text.Encoding.UTF8.GetString(auth_tokenbyteArray);
			off += slen;


			// Read right after the token with no padding. For an empty token it sits at
			// startOffset + 10 and Decode returns 18.
			daily_ranking_uid = System.BitConverter.ToUInt64(byteArray, startOffset + off);
			off += sizeof(ulong);

			return off;
		}


	}

	[System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class GET_DAILY_RANKING_RES : IProtocol {
        
		/// <summary>
		/// Body is err, two nested ranking objects, then four prize fields totalling 24 bytes (8 +
		/// 4 + 8 + 4).
		/// </summary>
		public static uint Key = 1758105865;
        
		public int err;
		/// <summary>
		/// The constructor sets neither daily_ranking nor my_ranking, yet Encode calls both
		/// directly, so both must be assigned before encoding.
		/// </summary>
		public DAILY_RANKING_INFO daily_ranking;
		public DAILY_RANKING_USER_INFO my_ranking;
		public ulong prize_daily_ranking_uid;
		public int prize_ranking;
		public ulong prize_chip;
		public int prize_gem;

		public GET_DAILY_RANKING_RES() {

			err = 0;
			prize_daily_ranking_uid = 0;
			prize_ranking = 0;
			prize_chip = 0;
			prize_gem = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			stream.Write(System.BitConverter.GetBytes(err), 0, System.Runtime.InteropServices.Marshal.SizeOf(err));
			
			// Order matters. Decode reads daily_ranking before my_ranking, and swapping these
			// calls would misalign every later field.
			daily_ranking.Encode(stream);

			my_ranking.Encode(stream);
			
			stream.Write(System.BitConverter.GetBytes(prize_daily_ranking_uid), 0, System.Runtime.InteropServices.Marshal.SizeOf(prize_daily_ranking_uid));
			stream.Write(System.BitConverter.GetBytes(prize_ranking), 0, System.Runtime.InteropServices.Marshal.SizeOf(prize_ranking));
			stream.Write(System.BitConverter.GetBytes(prize_chip), 0, System.Runtime.InteropServices.Marshal.SizeOf(prize_chip));
			stream.Write(System.BitConverter.GetBytes(prize_gem), 0, System.Runtime.InteropServices.Marshal.SizeOf(prize_gem));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			err = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);
			
			daily_ranking = new DAILY_RANKING_INFO();
			// off grows by each nested length in turn, so the prize fields start wherever
			// my_ranking ends rather than at a fixed offset.
			off += daily_ranking.Decode(byteArray, startOffset + off);

			my_ranking = new DAILY_RANKING_USER_INFO();
			off += my_ranking.Decode(byteArray, startOffset + off);

			// If the nested objects consumed D and M bytes, this uid sits at startOffset + 12 + D
			// + M, and Decode returns 36 + D + M.
			prize_daily_ranking_uid = System.BitConverter.ToUInt64(byteArray, startOffset + off);
			off += sizeof(ulong);

			prize_ranking = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);

			prize_chip = System.BitConverter.ToUInt64(byteArray, startOffset + off);
			off += sizeof(ulong);

			prize_gem = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);

			return off;
		}


	}

    //claim daily ranking prize

    [System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class CLAIM_DAILY_RANKING_PRIZE_REQ : IProtocol {
        
		/// <summary>
		/// Body is only the length-prefixed auth_token, so Decode returns 10 plus the token's byte
		/// length.
		/// </summary>
		public static uint Key = 1397415894;
        
		public string auth_token;

		public CLAIM_DAILY_RANKING_PRIZE_REQ() {

			this.auth_token = string.Empty;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			slen = (short)System.Text.Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(slen), 0, sizeof(short));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(auth_token), 0, slen);
			
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			slen = System.BitConverter.ToInt16(byteArray, startOffset + off);
			off += sizeof(short);

			this.auth_token = string.Empty;
			byte[] auth_tokenbyteArray = new byte[slen];

			System.Buffer.BlockCopy(byteArray, startOffset + off, auth_tokenbyteArray, 0, slen);
			this.auth_token = System.Text.Encoding.UTF8.GetString(auth_tokenbyteArray);
			off += slen;
			
			return off;
		}


	}

	[System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class CLAIM_DAILY_RANKING_PRIZE_RES : IProtocol {
        
		/// <summary>
		/// Carries the same four prize fields as GET_DAILY_RANKING_RES, in the same order, but
		/// without the nested ranking objects. Decode returns 8 + 4 + 24 = 36.
		/// </summary>
		public static uint Key = 1397415896;
        
		public int err;
		public ulong prize_daily_ranking_uid;
		public int prize_ranking;
		public ulong prize_chip;
		public int prize_gem;

		public CLAIM_DAILY_RANKING_PRIZE_RES() {

			err = 0;
			prize_daily_ranking_uid = 0;
			prize_ranking = 0;
			prize_chip = 0;
			prize_gem = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			stream.Write(System.BitConverter.GetBytes(err), 0, System.Runtime.InteropServices.Marshal.SizeOf(err));
			
			// The prize fields are written in the exact order Decode reads them: uid (8), ranking
			// (4), chip (8), gem (4).
			stream.Write(System.BitConverter.GetBytes(prize_daily_ranking_uid), 0, System.Runtime.InteropServices.Marshal.SizeOf(prize_daily_ranking_uid));
			stream.Write(System.BitConverter.GetBytes(prize_ranking), 0, System.Runtime.InteropServices.Marshal.SizeOf(prize_ranking));
			stream.Write(System.BitConverter.GetBytes(prize_chip), 0, System.Runtime.InteropServices.Marshal.SizeOf(prize_chip));
			stream.Write(System.BitConverter.GetBytes(prize_gem), 0, System.Runtime.InteropServices.Marshal.SizeOf(prize_gem));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			err = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);
			
			prize_daily_ranking_uid = System.BitConverter.ToUInt64(byteArray, startOffset + off);
			off += sizeof(ulong);

			prize_ranking = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);

			prize_chip = System.BitConverter.ToUInt64(byteArray, startOffset + off);
			off += sizeof(ulong);

			prize_gem = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);

			return off;
		}


	}

	//update daily ranking bonus

    [System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class UPDATE_DAILY_RANKING_BONUS_NOTI : IProtocol {

		/// <summary>
		/// Body is err, ranking, then reward_chips, and Decode returns 8 + 4 + 4 + 8 = 24.
		/// </summary>
		public static uint Key = 1986521218;
        
		public int err;
		public int ranking;
		/// <summary>
		/// Signed long, unlike the ulong chip fields elsewhere, so Decode uses ToInt64. Both types
		/// take 8 bytes, so the layout is the same either way.
		/// </summary>
		public long reward_chips;

		public UPDATE_DAILY_RANKING_BONUS_NOTI() {

			err = 0;
			ranking = 0;
			reward_chips = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			stream.Write(System.BitConverter.GetBytes(err), 0, System.Runtime.InteropServices.Marshal.SizeOf(err));

			stream.Write(System.BitConverter.GetBytes(ranking), 0, System.Runtime.InteropServices.Marshal.SizeOf(ranking));

			stream.Write(System.BitConverter.GetBytes(reward_chips), 0, System.Runtime.InteropServices.Marshal.SizeOf(reward_chips));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			err = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);
			
			ranking = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);

			reward_chips = System.BitConverter.ToInt64(byteArray, startOffset + off);
			off += sizeof(long);
			return off;
		}


	}

	//daily mission


    [System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class UPDATE_USER_MISSION_NOTI : IProtocol {

		/// <summary>
		/// Body is err followed by one nested USER_MISSION_INFO. The nested object is decoded from
		/// startOffset + 12.
		/// </summary>
		public static uint Key = 2239041536;
        
		public int err;

		/// <summary>
		/// Left unset by the constructor. Encode calls user_mission.Encode directly, so a caller
		/// must assign it first.
		/// </summary>
		public USER_MISSION_INFO user_mission;

		public UPDATE_USER_MISSION_NOTI() {

			this.err = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			stream.Write(System.BitConverter.GetBytes(err), 0, System.Runtime.InteropServices.Marshal.SizeOf(err));

			user_mission.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			err = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);

			this.user_mission = new USER_MISSION_INFO();
			off += this.user_mission.Decode(byteArray, startOffset + off);

			return off;
		}


	}

    [System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class GET_USER_MISSION_LIST_REQ : IProtocol {

		/// <summary>
		/// Body is only the length-prefixed auth_token, the same shape as
		/// CLAIM_DAILY_RANKING_PRIZE_REQ; only the Key differs.
		/// </summary>
		public static uint Key = 2826110630;
        
		public string auth_token;

		public GET_USER_MISSION_LIST_REQ() {

			this.auth_token = string.Empty;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			slen = (short)System.Text.Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(slen), 0, sizeof(short));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(auth_token), 0, slen);
			
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			slen = System.BitConverter.ToInt16(byteArray, startOffset + off);
			off += sizeof(short);

			this.auth_token = string.Empty;
			byte[] auth_tokenbyteArray = new byte[slen];

			System.Buffer.BlockCopy(byteArray, startOffset + off, auth_tokenbyteArray, 0, slen);
			this.auth_token = System.Text.Encoding.UTF8.GetString(auth_tokenbyteArray);
			off += slen;
			
			return off;
		}

	}

	[System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class GET_USER_MISSION_LIST_RES : IProtocol {
        
		public static uint Key = 2826110632;
        
		public int err;
		/// <summary>
		/// Null until Decode or the caller assigns it, because the constructor does not create the
		/// list. Encode on a fresh instance therefore throws when it reads Count.
		/// </summary>
		public List<USER_MISSION_INFO> user_missions;
        
		public GET_USER_MISSION_LIST_RES() {

			this.err = 0;
		}
        
		uint GetKey()
		{
			return Key;
		}
        
		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			stream.Write(System.BitConverter.GetBytes(err), 0, System.Runtime.InteropServices.Marshal.SizeOf(err));
			
			//create repeat user_missions
			stream.Write(System.BitConverter.GetBytes((short)this.user_missions.Count), 0, 2);
			// The count goes out as 2 bytes ahead of the elements. Lists over 32767 entries wrap
			// in the short cast, and Decode would then read a wrong count.
			foreach (USER_MISSION_INFO element in this.user_missions)
			{
				element.Encode(stream);
			}

			return true;
		}
        
		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			err = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);
			
			//read repeat user_missions
			short user_missionsSize = 0;
			// A count of zero or below skips the loop below. The list is then empty, never null.
			user_missionsSize = System.BitConverter.ToInt16(byteArray, startOffset + off);
			off += sizeof(short);
			this.user_missions = new List<USER_MISSION_INFO>();
			for (int i = 0; i < user_missionsSize; ++i)
			{
				USER_MISSION_INFO element = new USER_MISSION_INFO();
				// Each element starts where the previous one ended. An element's Decode must
				// return exactly its consumed length for the next element to line up.
				off += element.Decode(byteArray, startOffset + off);
				this.user_missions.Add(element);
			}

			return off;
		}


	}

    [System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class CLAIM_USER_MISSION_REQ : IProtocol {
        
		/// <summary>
		/// Body is a length-prefixed token then a 4-byte mission_slot. The slot is an int, not an
		/// 8-byte uid like other requests.
		/// </summary>
		public static uint Key = 2710678513;
        
		public string auth_token;
		public int mission_slot;

		public CLAIM_USER_MISSION_REQ() {

			this.auth_token = string.Empty;
			mission_slot = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			slen = (short)System.Text.Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(slen), 0, sizeof(short));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(auth_token), 0, slen);

			stream.Write(System.BitConverter.GetBytes(mission_slot), 0, System.Runtime.InteropServices.Marshal.SizeOf(mission_slot));
			
			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			slen = System.BitConverter.ToInt16(byteArray, startOffset + off);
			off += sizeof(short);

			this.auth_token = string.Empty;
			byte[] auth_tokenbyteArray = new byte[slen];

			System.Buffer.BlockCopy(byteArray, startOffset + off, auth_tokenbyteArray, 0, slen);
			this.auth_token = System.Text.Encoding.UTF8.GetString(auth_tokenbyteArray);
			off += slen;


			// For an empty token the slot is read at startOffset + 10, and Decode returns 14.
			mission_slot = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);
			
			return off;
		}

	}

	[System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class CLAIM_USER_MISSION_RES : IProtocol {
        
		/// <summary>
		/// Same wire shape as UPDATE_USER_MISSION_NOTI, err then one mission; only the Key tells
		/// them apart.
		/// </summary>
		public static uint Key = 2710678515;
        
		public int err;
		public USER_MISSION_INFO user_mission;

		public CLAIM_USER_MISSION_RES() {

			err = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			stream.Write(System.BitConverter.GetBytes(err), 0, System.Runtime.InteropServices.Marshal.SizeOf(err));

			user_mission.Encode(stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			err = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);

			this.user_mission = new USER_MISSION_INFO();
			off += this.user_mission.Decode(byteArray, startOffset + off);

			return off;
		}


	}

	//join_table
    [System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class JOIN_TABLE_REQ : IProtocol {
        
		/// <summary>
		/// Body is a length-prefixed auth_token then the 8-byte table_uid. Decode returns 18 plus
		/// the token length.
		/// </summary>
		public static uint Key = 2269723299;
        
		public string auth_token;
		public ulong table_uid;

		public JOIN_TABLE_REQ() {

			this.auth_token = string.Empty;
			table_uid = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			slen = (short)System.Text.Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(slen), 0, sizeof(short));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(auth_token), 0, slen);

			stream.Write(System.BitConverter.GetBytes(table_uid), 0, System.Runtime.InteropServices.Marshal.SizeOf(table_uid));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			slen = System.BitConverter.ToInt16(byteArray, startOffset + off);
			off += sizeof(short);

			this.auth_token = string.Empty;
			byte[] auth_tokenbyteArray = new byte[slen];

			System.Buffer.BlockCopy(byteArray, startOffset + off, auth_tokenbyteArray, 0, slen);
			this.auth_token = System.Text.Encoding.UTF8.GetString(auth_tokenbyteArray);
			off += slen;


			table_uid = System.BitConverter.ToUInt64(byteArray, startOffset + off);
			off += sizeof(ulong);

			return off;
		}


	}

	[System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class JOIN_TABLE_RES : IProtocol {
        
		/// <summary>
		/// Body is err followed by one nested TABLE_INFO, decoded from startOffset + 12.
		/// </summary>
		public static uint Key = 2269723301;

		public int err;
		/// <summary>
		/// Not set by the constructor. Encode calls table_info.Encode directly, so it must be
		/// assigned before encoding.
		/// </summary>
		public TABLE_INFO table_info;
        
		public JOIN_TABLE_RES() {

			err = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			stream.Write(System.BitConverter.GetBytes(err), 0, System.Runtime.InteropServices.Marshal.SizeOf(err));

			table_info.Encode (stream);

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			err = System.BitConverter.ToInt32(byteArray, startOffset + off);
			off += sizeof(int);

			table_info = new TABLE_INFO ();
			off += table_info.Decode(byteArray, startOffset + off);

			return off;
		}


	}

	//invite_friend_to_table
    [System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	public class INVITE_FRIEND_TO_TABLE_REQ : IProtocol {
        
		/// <summary>
		/// Same byte layout as SEND_GIFT_REQ, token then friend_uid; only the Key differs on the
		/// wire.
		/// </summary>
		public static uint Key = 1007274203;
        
		public string auth_token;
		public ulong friend_uid;

		public INVITE_FRIEND_TO_TABLE_REQ() {

			auth_token = string.Empty;
			friend_uid = 0;
		}

		uint GetKey()
		{
			return Key;
		}

		public override bool Encode(MemoryStream stream)
		{
			short slen = 0;

			stream.Write(System.BitConverter.GetBytes(Key), 0, sizeof(uint));

			slen = (short)System.Text.Encoding.UTF8.GetBytes(auth_token).Length;
			stream.Write(System.BitConverter.GetBytes(slen), 0, sizeof(short));
			stream.Write(System.Text.Encoding.UTF8.GetBytes(auth_token), 0, slen);

			stream.Write(System.BitConverter.GetBytes(friend_uid), 0, System.Runtime.InteropServices.Marshal.SizeOf(friend_uid));

			return true;
		}

		public override int Decode(byte[] byteArray, int startOffset = 0)
		{
			int off = 8;
			short slen = 0;

			slen = System.BitConverter.ToInt16(byteArray, startOffset + off);
			off += sizeof(short);

			this.auth_token = string.Empty;
			byte[] auth_tokenbyteArray = new byte[slen];
			System.Buffer.BlockCopy(byteArray, startOffset + off, auth_tokenbyteArray, 0, slen);
			this.auth_token = System.Text.Encoding.UTF8.GetString(auth_tokenbyteArray);
			off += slen;


			friend_uid = System.BitConverter.ToUInt64(byteArray, startOffset + off);
			off += sizeof(ulong);
			// Returns 18 plus the token length: 8 skipped, 2 for the prefix, the token bytes, then
			// 8 for the uid.
			return off;
		}


	}

}
