/*
 * Defines request and response messages that turn themselves into a flat byte layout and read it
 * back. Encode appends the static Key as four bytes and then each field in declaration order.
 * Integers are raw BitConverter bytes in host byte order. Strings are a two-byte length followed
 * by their UTF-8 bytes, nested objects use their own Encode, and lists are a two-byte count
 * followed by each item. Decode reads the same order starting eight bytes past startOffset and
 * returns the offset after the last field, which lets callers chain nested decodes. Each response
 * Key is its request Key plus two.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;


namespace CYDARIA.Packet
{
		#region SERVER REQ

		/// <summary>
		/// Login request carrying a token, site identity strings, device details, a store code and
		/// an access token. Encode and Decode must list these fields in the same order, because
		/// nothing in the bytes names a field.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class CONNECT_REQ : IProtocol
		{
				public string auth_token;
				/// <summary>
				/// Written as exactly four bytes, since Marshal.SizeOf of an Int32 is 4, and Decode
				/// advances by a literal 4 to match.
				/// </summary>
				public Int32 site_code;
				public string site_id;
				public string site_name;
				public string site_email;
				public string device;
				public string os;
				public string version;
				public string face_url;
				public string country_code;
				/// <summary>
				/// Sits between country_code and access_token in both Encode and Decode, with no
				/// length prefix.
				/// </summary>
				public int store_code;
				public string access_token;

				/// <summary>
				/// Starts every string as empty rather than null, because Encode calls
				/// Encoding.UTF8.GetBytes on each one and a null string there throws
				/// ArgumentNullException.
				/// </summary>
				public CONNECT_REQ()
				{
						auth_token = string.Empty;
						site_code = 0;
						site_id = string.Empty;
						site_name = string.Empty;
						site_email = string.Empty;
						device = string.Empty;
						os = string.Empty;
						version = string.Empty;
						face_url = string.Empty;
						country_code = string.Empty;
						store_code = 0;
						access_token = string.Empty;

				}

				/// <summary>
				/// Private instance accessor for the shared static Key; Encode reads Key directly
				/// instead.
				/// </summary>
				uint GetKey()
				{
						return Key;
				}
				/// <summary>
				/// Appends at the stream's current position and always returns true, so failures
				/// surface only as exceptions. Example: with auth_token "ab" and everything else
				/// empty, the output is the four Key bytes, then 02 00 61 62 on a little-endian
				/// host, then four site_code bytes, and so on.
				/// </summary>
				public override bool Encode(MemoryStream stream)
				{
						short len = 0;
						stream.Write(BitConverter.GetBytes(Key), 0, 4);
						// The prefix is the UTF-8 byte count, not the character count, so a
						// non-ASCII character adds more than one. A count above 32767 wraps
						// negative in the short cast, and the Write below then throws
						// ArgumentOutOfRangeException.
						len = (short)Encoding.UTF8.GetBytes(auth_token).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);
						stream.Write(BitConverter.GetBytes(site_code), 0, Marshal.SizeOf(site_code));
						len = (short)Encoding.UTF8.GetBytes(site_id).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(site_id), 0, len);
						len = (short)Encoding.UTF8.GetBytes(site_name).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(site_name), 0, len);
						len = (short)Encoding.UTF8.GetBytes(site_email).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(site_email), 0, len);
						len = (short)Encoding.UTF8.GetBytes(device).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(device), 0, len);
						len = (short)Encoding.UTF8.GetBytes(os).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(os), 0, len);
						len = (short)Encoding.UTF8.GetBytes(version).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(version), 0, len);
						len = (short)Encoding.UTF8.GetBytes(face_url).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(face_url), 0, len);

						len = (short)Encoding.UTF8.GetBytes(country_code).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(country_code), 0, len);

						stream.Write(BitConverter.GetBytes(store_code), 0, Marshal.SizeOf(store_code));

						len = (short)Encoding.UTF8.GetBytes(access_token).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(access_token), 0, len);


						return true;
				}
				public override int Decode(byte[] byteArray, int startOffset = 0)
				{
						int I = 8;
						short len = 0;
						// A length that reads as negative makes the array allocation throw
						// OverflowException. A buffer too short for any read or copy makes
						// BitConverter or Buffer.BlockCopy throw. Either way there is no result,
						// but fields decoded before that point keep their new values.
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						auth_token = string.Empty;
						var auth_tokenArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, auth_tokenArray, 0, len);
						auth_token = Encoding.UTF8.GetString(auth_tokenArray);
						I += len;
						site_code = BitConverter.ToInt32(byteArray, startOffset + I);
						I += 4;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						site_id = string.Empty;
						var site_idArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, site_idArray, 0, len);
						site_id = Encoding.UTF8.GetString(site_idArray);
						I += len;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						site_name = string.Empty;
						var site_nameArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, site_nameArray, 0, len);
						site_name = Encoding.UTF8.GetString(site_nameArray);
						I += len;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						site_email = string.Empty;
						var site_emailArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, site_emailArray, 0, len);
						site_email = Encoding.UTF8.GetString(site_emailArray);
						I += len;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						device = string.Empty;
						var deviceArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, deviceArray, 0, len);
						device = Encoding.UTF8.GetString(deviceArray);
						I += len;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						os = string.Empty;
						var osArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, osArray, 0, len);
						os = Encoding.UTF8.GetString(osArray);
						I += len;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						version = string.Empty;
						var versionArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, versionArray, 0, len);
						version = Encoding.UTF8.GetString(versionArray);
						I += len;


						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						face_url = string.Empty;
						var face_urlArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, face_urlArray, 0, len);
						face_url = Encoding.UTF8.GetString(face_urlArray);
						I += len;

						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						country_code = string.Empty;
						byte[] country_codeArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, country_codeArray, 0, len);
						country_code = System.Text.Encoding.UTF8.GetString(country_codeArray);
						I += len;

						// Read as a fixed four bytes straight after country_code, exactly where
						// Encode writes it.
						store_code = BitConverter.ToInt32(byteArray, startOffset + I);
						I += 4;

						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						access_token = string.Empty;
						var access_tokenArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, access_tokenArray, 0, len);
						access_token = Encoding.UTF8.GetString(access_tokenArray);
						I += len;


						return I;
				}

				/// <summary>
				/// Message identifier written first by Encode. It is a public static field and not
				/// readonly, so assigning it changes the identifier for every instance. The
				/// matching CONNECT_RES uses this value plus two.
				/// </summary>
				public static uint Key = 3989493366u;
		}

		/// <summary>
		/// Login response with an error code, a token, a uid, a dbTime value, and the lobby server
		/// address and port.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class CONNECT_RES : IProtocol
		{
				public Int32 err;
				public string auth_token;
				public UInt64 uid;
				public UInt64 dbTime;
				public string lobby_server_ip;
				public Int32 lobby_server_port;



				public CONNECT_RES()
				{
						err = 0;
						auth_token = string.Empty;
						uid = 0;
						dbTime = 0;
						lobby_server_ip = string.Empty;
						lobby_server_port = 0;



				}

				uint GetKey()
				{
						return Key;
				}
				/// <summary>
				/// Field order is err, auth_token, uid, dbTime, lobby_server_ip, lobby_server_port;
				/// the two UInt64 values take eight bytes each.
				/// </summary>
				public override bool Encode(MemoryStream stream)
				{
						short len = 0;
						stream.Write(BitConverter.GetBytes(Key), 0, 4);
						stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
						len = (short)Encoding.UTF8.GetBytes(auth_token).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);
						stream.Write(BitConverter.GetBytes(uid), 0, Marshal.SizeOf(uid));
						stream.Write(BitConverter.GetBytes(dbTime), 0, Marshal.SizeOf(dbTime));
						len = (short)Encoding.UTF8.GetBytes(lobby_server_ip).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(lobby_server_ip), 0, len);
						stream.Write(BitConverter.GetBytes(lobby_server_port), 0, Marshal.SizeOf(lobby_server_port));
						return true;
				}
				public override int Decode(byte[] byteArray, int startOffset = 0)
				{
						int I = 8;
						short len = 0;
						err = BitConverter.ToInt32(byteArray, startOffset + I);
						I += 4;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						auth_token = string.Empty;
						var auth_tokenArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, auth_tokenArray, 0, len);
						auth_token = Encoding.UTF8.GetString(auth_tokenArray);
						I += len;
						uid = BitConverter.ToUInt64(byteArray, startOffset + I);
						I += 8;
						dbTime = BitConverter.ToUInt64(byteArray, startOffset + I);
						I += 8;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						lobby_server_ip = string.Empty;
						var lobby_server_ipArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, lobby_server_ipArray, 0, len);
						lobby_server_ip = Encoding.UTF8.GetString(lobby_server_ipArray);
						I += len;
						lobby_server_port = BitConverter.ToInt32(byteArray, startOffset + I);
						I += 4;
						return I;
				}

				public static uint Key = 3989493368u;
		}

		/// <summary>
		/// Request holding only auth_token, laid out as the Key and then one length-prefixed
		/// string.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class ENTER_LOBBY_REQ : IProtocol
		{
				public string auth_token;

				public ENTER_LOBBY_REQ()
				{
						auth_token = string.Empty;

				}

				uint GetKey()
				{
						return Key;
				}
				public override bool Encode(MemoryStream stream)
				{
						short len = 0;
						stream.Write(BitConverter.GetBytes(Key), 0, 4);
						len = (short)Encoding.UTF8.GetBytes(auth_token).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);
						return true;
				}
				/// <summary>
				/// Returns 10 plus the token's UTF-8 byte count, for example 42 for a 32-byte
				/// token.
				/// </summary>
				public override int Decode(byte[] byteArray, int startOffset = 0)
				{
						int I = 8;
						short len = 0;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						auth_token = string.Empty;
						var auth_tokenArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, auth_tokenArray, 0, len);
						auth_token = Encoding.UTF8.GetString(auth_tokenArray);
						I += len;
						return I;
				}

				public static uint Key = 328658401u;
		}

		/// <summary>
		/// Lobby entry response combining an error code, a nested USER_INFO and a list of
		/// MAINTENANCE_INFO entries.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class ENTER_LOBBY_RES : IProtocol
		{
				public Int32 err;
				public USER_INFO my_info;
				public List<MAINTENANCE_INFO> maintenance_list;


				/// <summary>
				/// Leaves my_info and maintenance_list null, so both must be assigned before
				/// Encode, which dereferences them. Decode always creates fresh ones.
				/// </summary>
				public ENTER_LOBBY_RES()
				{
						err = 0;

				}

				uint GetKey()
				{
						return Key;
				}
				public override bool Encode(MemoryStream stream)
				{
						short len = 0;
						stream.Write(BitConverter.GetBytes(Key), 0, 4);
						stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
						// USER_INFO writes its own bytes inline between err and the list count,
						// with no length of its own in front.
						my_info.Encode(stream);

						// The count is written as two bytes, so the list must stay within Int16
						// range for Decode to read the same number back.
						stream.Write(BitConverter.GetBytes((Int16)maintenance_list.Count), 0, 2);
						foreach (var item in maintenance_list)
						{
								item.Encode(stream);
						}
						return true;
				}
				public override int Decode(byte[] byteArray, int startOffset = 0)
				{
						int I = 8;
						short len = 0;
						err = BitConverter.ToInt32(byteArray, startOffset + I);
						I += 4;
						my_info = new USER_INFO();
						// Adds whatever USER_INFO.Decode returns to I, so the position of the list
						// count depends entirely on that returned value.
						I += my_info.Decode(byteArray, startOffset + I);
						Int16 maintenance_infoCnt = 0;
						maintenance_infoCnt = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						maintenance_list = new List<MAINTENANCE_INFO>();
						// A count of zero or below leaves maintenance_list empty but not null.
						for (Int16 li = 0; li < maintenance_infoCnt; li++)
						{
								MAINTENANCE_INFO info_maintenance_list = new MAINTENANCE_INFO();
								I += info_maintenance_list.Decode(byteArray, startOffset + I);
								maintenance_list.Add(info_maintenance_list);
						}
						return I;
				}

				/// <summary>
				/// Response identifier, the ENTER_LOBBY_REQ Key plus two.
				/// </summary>
				public static uint Key = 328658403u;
		}



		/// <summary>
		/// Byte for byte the same layout as ENTER_LOBBY_REQ, so the Key is the only thing in the
		/// bytes that tells the two apart.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class GET_MYINFO_REQ : IProtocol
		{
				public string auth_token;

				public GET_MYINFO_REQ()
				{
						auth_token = string.Empty;

				}

				uint GetKey()
				{
						return Key;
				}
				public override bool Encode(MemoryStream stream)
				{
						short len = 0;
						stream.Write(BitConverter.GetBytes(Key), 0, 4);
						len = (short)Encoding.UTF8.GetBytes(auth_token).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);
						return true;
				}
				public override int Decode(byte[] byteArray, int startOffset = 0)
				{
						int I = 8;
						short len = 0;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						auth_token = string.Empty;
						var auth_tokenArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, auth_tokenArray, 0, len);
						auth_token = Encoding.UTF8.GetString(auth_tokenArray);
						I += len;
						return I;
				}

				public static uint Key = 2677980477u;
		}

		/// <summary>
		/// Response holding an error code, USER_INFO, GAME_STATS and a TOURNAMENT_STATS list, in
		/// that byte order.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class GET_MYINFO_RES : IProtocol
		{
				public Int32 err;
				public USER_INFO my_user_info;
				public GAME_STATS my_game_stats;
				public List<TOURNAMENT_STATS> my_tournament_stats;

				/// <summary>
				/// The nested objects and the list stay null until assigned or decoded, and Encode
				/// requires all three.
				/// </summary>
				public GET_MYINFO_RES()
				{
						err = 0;

				}

				uint GetKey()
				{
						return Key;
				}
				public override bool Encode(MemoryStream stream)
				{
						short len = 0;
						stream.Write(BitConverter.GetBytes(Key), 0, 4);
						stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
						// The two nested objects follow each other with no separator. Decode finds
						// GAME_STATS only through the offset that USER_INFO.Decode gives back.
						my_user_info.Encode(stream);
						my_game_stats.Encode(stream);

						stream.Write(BitConverter.GetBytes((Int16)my_tournament_stats.Count), 0, 2);
						foreach (var item in my_tournament_stats)
						{
								item.Encode(stream);
						}
						return true;
				}
				public override int Decode(byte[] byteArray, int startOffset = 0)
				{
						int I = 8;
						short len = 0;
						err = BitConverter.ToInt32(byteArray, startOffset + I);
						I += 4;

						my_user_info = new USER_INFO();
						I += my_user_info.Decode(byteArray, startOffset + I);

						my_game_stats = new GAME_STATS();
						I += my_game_stats.Decode(byteArray, startOffset + I);

						Int16 tournament_statsCnt = 0;
						tournament_statsCnt = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						my_tournament_stats = new List<TOURNAMENT_STATS>();
						for (Int16 li = 0; li < tournament_statsCnt; li++)
						{
								TOURNAMENT_STATS info = new TOURNAMENT_STATS();
								I += info.Decode(byteArray, startOffset + I);
								my_tournament_stats.Add(info);
						}
						return I;
				}

				public static uint Key = 2677980479u;
		}


		/// <summary>
		/// Asks about another user: the token string comes first, then other_uid as a fixed eight
		/// bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class GET_OTHERINFO_REQ : IProtocol
		{
				public string auth_token;
				public UInt64 other_uid;

				public GET_OTHERINFO_REQ()
				{
						auth_token = string.Empty;
						other_uid = 0;

				}

				uint GetKey()
				{
						return Key;
				}
				public override bool Encode(MemoryStream stream)
				{
						short len = 0;
						stream.Write(BitConverter.GetBytes(Key), 0, 4);
						len = (short)Encoding.UTF8.GetBytes(auth_token).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);
						stream.Write(BitConverter.GetBytes(other_uid), 0, Marshal.SizeOf(other_uid));
						return true;
				}
				public override int Decode(byte[] byteArray, int startOffset = 0)
				{
						int I = 8;
						short len = 0;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						auth_token = string.Empty;
						var auth_tokenArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, auth_tokenArray, 0, len);
						auth_token = Encoding.UTF8.GetString(auth_tokenArray);
						I += len;
						// After a token of n bytes, other_uid is read at offset 10 + n, and the
						// method returns 18 + n.
						other_uid = BitConverter.ToUInt64(byteArray, startOffset + I);
						I += 8;
						return I;
				}

				public static uint Key = 4283492249u;
		}

		/// <summary>
		/// Same leading layout as GET_MYINFO_RES, with a four-byte friend_state added after the
		/// tournament list.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class GET_OTHERINFO_RES : IProtocol
		{
				public Int32 err;
				public USER_INFO other_user_info;
				public GAME_STATS other_game_stats;
				public List<TOURNAMENT_STATS> other_tournament_stats;
				public int friend_state;

				/// <summary>
				/// Only err and friend_state get values here; other_user_info, other_game_stats and
				/// other_tournament_stats must be set before Encode.
				/// </summary>
				public GET_OTHERINFO_RES()
				{
						err = 0;
						friend_state = 0;

				}

				uint GetKey()
				{
						return Key;
				}
				public override bool Encode(MemoryStream stream)
				{
						short len = 0;
						stream.Write(BitConverter.GetBytes(Key), 0, 4);
						stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
						other_user_info.Encode(stream);
						other_game_stats.Encode(stream);

						stream.Write(BitConverter.GetBytes((Int16)other_tournament_stats.Count), 0, 2);
						foreach (var item in other_tournament_stats)
						{
								item.Encode(stream);
						}
						// friend_state follows the variable-length list, so its position shifts
						// with the number and size of the tournament entries.
						stream.Write(BitConverter.GetBytes(friend_state), 0, Marshal.SizeOf(friend_state));

						return true;
				}
				public override int Decode(byte[] byteArray, int startOffset = 0)
				{
						int I = 8;
						short len = 0;
						err = BitConverter.ToInt32(byteArray, startOffset + I);
						I += 4;
						other_user_info = new USER_INFO();
						I += other_user_info.Decode(byteArray, startOffset + I);
						other_game_stats = new GAME_STATS();
						I += other_game_stats.Decode(byteArray, startOffset + I);
						Int16 tournament_statsCnt = 0;
						tournament_statsCnt = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						other_tournament_stats = new List<TOURNAMENT_STATS>();
						for (Int16 li = 0; li < tournament_statsCnt; li++)
						{
								TOURNAMENT_STATS info = new TOURNAMENT_STATS();
								I += info.Decode(byteArray, startOffset + I);
								other_tournament_stats.Add(info);
						}
						// Reachable only after every tournament entry has been decoded, because
						// nothing records where friend_state starts.
						friend_state = BitConverter.ToInt32(byteArray, startOffset + I);
						I += 4;
						return I;
				}

				public static uint Key = 4283492251u;
		}

		/// <summary>
		/// Sends a token and the requested user_name as two length-prefixed strings.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class CHANGE_USERNAME_REQ : IProtocol
		{
				public string auth_token;
				public string user_name;

				public CHANGE_USERNAME_REQ()
				{
						auth_token = string.Empty;
						user_name = string.Empty;

				}

				uint GetKey()
				{
						return Key;
				}
				public override bool Encode(MemoryStream stream)
				{
						short len = 0;
						stream.Write(BitConverter.GetBytes(Key), 0, 4);
						len = (short)Encoding.UTF8.GetBytes(auth_token).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);
						len = (short)Encoding.UTF8.GetBytes(user_name).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(user_name), 0, len);
						return true;
				}
				public override int Decode(byte[] byteArray, int startOffset = 0)
				{
						int I = 8;
						short len = 0;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						auth_token = string.Empty;
						var auth_tokenArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, auth_tokenArray, 0, len);
						auth_token = Encoding.UTF8.GetString(auth_tokenArray);
						I += len;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						user_name = string.Empty;
						var user_nameArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, user_nameArray, 0, len);
						user_name = Encoding.UTF8.GetString(user_nameArray);
						I += len;
						return I;
				}

				public static uint Key = 1320769041u;
		}

		/// <summary>
		/// Carries only err: Encode writes eight bytes, the Key plus err, and Decode reads err at
		/// startOffset + 8.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class CHANGE_USERNAME_RES : IProtocol
		{
				public Int32 err;

				public CHANGE_USERNAME_RES()
				{
						err = 0;

				}

				uint GetKey()
				{
						return Key;
				}
				public override bool Encode(MemoryStream stream)
				{
						short len = 0;
						stream.Write(BitConverter.GetBytes(Key), 0, 4);
						stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
						return true;
				}
				/// <summary>
				/// Always returns 12: the eight-byte prefix plus four bytes of err.
				/// </summary>
				public override int Decode(byte[] byteArray, int startOffset = 0)
				{
						int I = 8;
						short len = 0;
						err = BitConverter.ToInt32(byteArray, startOffset + I);
						I += 4;
						return I;
				}

				public static uint Key = 1320769043u;
		}

		/// <summary>
		/// Same shape as CHANGE_USERNAME_REQ, with country_code in place of user_name.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class CHOOSE_COUNTRY_REQ : IProtocol
		{
				public string auth_token;
				public string country_code;

				public CHOOSE_COUNTRY_REQ()
				{
						auth_token = string.Empty;
						country_code = string.Empty;

				}

				uint GetKey()
				{
						return Key;
				}
				public override bool Encode(MemoryStream stream)
				{
						short len = 0;
						stream.Write(BitConverter.GetBytes(Key), 0, 4);
						len = (short)Encoding.UTF8.GetBytes(auth_token).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);
						len = (short)Encoding.UTF8.GetBytes(country_code).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(country_code), 0, len);
						return true;
				}
				public override int Decode(byte[] byteArray, int startOffset = 0)
				{
						int I = 8;
						short len = 0;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						auth_token = string.Empty;
						var auth_tokenArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, auth_tokenArray, 0, len);
						auth_token = Encoding.UTF8.GetString(auth_tokenArray);
						I += len;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						country_code = string.Empty;
						var country_codeArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, country_codeArray, 0, len);
						country_code = Encoding.UTF8.GetString(country_codeArray);
						I += len;
						return I;
				}

				public static uint Key = 3216300288u;
		}

		/// <summary>
		/// Same layout as CHANGE_USERNAME_RES, told apart only by its Key.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class CHOOSE_COUNTRY_RES : IProtocol
		{
				public Int32 err;

				public CHOOSE_COUNTRY_RES()
				{
						err = 0;

				}

				uint GetKey()
				{
						return Key;
				}
				public override bool Encode(MemoryStream stream)
				{
						short len = 0;
						stream.Write(BitConverter.GetBytes(Key), 0, 4);
						stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
						return true;
				}
				public override int Decode(byte[] byteArray, int startOffset = 0)
				{
						int I = 8;
						short len = 0;
						err = BitConverter.ToInt32(byteArray, startOffset + I);
						I += 4;
						return I;
				}

				public static uint Key = 3216300290u;
		}

		/// <summary>
		/// Token-only request, the third with the same layout as ENTER_LOBBY_REQ.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class PLAY_NOW_REQ : IProtocol
		{
				public string auth_token;

				public PLAY_NOW_REQ()
				{
						auth_token = string.Empty;

				}

				uint GetKey()
				{
						return Key;
				}
				public override bool Encode(MemoryStream stream)
				{
						short len = 0;
						stream.Write(BitConverter.GetBytes(Key), 0, 4);
						len = (short)Encoding.UTF8.GetBytes(auth_token).Length;
						stream.Write(BitConverter.GetBytes(len), 0, 2);
						stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);
						return true;
				}
				public override int Decode(byte[] byteArray, int startOffset = 0)
				{
						int I = 8;
						short len = 0;
						len = BitConverter.ToInt16(byteArray, startOffset + I);
						I += 2;
						auth_token = string.Empty;
						var auth_tokenArray = new byte[len];
						Buffer.BlockCopy(byteArray, startOffset + I, auth_tokenArray, 0, len);
						auth_token = Encoding.UTF8.GetString(auth_tokenArray);
						I += len;
						return I;
				}

				public static uint Key = 2708980405u;
		}

		/// <summary>
		/// Response pairing an error code with a nested TABLE_INFO.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class PLAY_NOW_RES : IProtocol
		{
				public Int32 err;
				public TABLE_INFO table_info;

				/// <summary>
				/// table_info stays null until assigned or decoded, and Encode calls it without
				/// checking.
				/// </summary>
				public PLAY_NOW_RES()
				{
						err = 0;

				}

				uint GetKey()
				{
						return Key;
				}
				public override bool Encode(MemoryStream stream)
				{
						short len = 0;
						stream.Write(BitConverter.GetBytes(Key), 0, 4);
						stream.Write(BitConverter.GetBytes(err), 0, Marshal.SizeOf(err));
						table_info.Encode(stream);
						return true;
				}
				public override int Decode(byte[] byteArray, int startOffset = 0)
				{
						int I = 8;
						short len = 0;
						err = BitConverter.ToInt32(byteArray, startOffset + I);
						I += 4;
						table_info = new TABLE_INFO();
						I += table_info.Decode(byteArray, startOffset + I);
						return I;
				}

				/// <summary>
				/// Response identifier, the PLAY_NOW_REQ Key plus two.
				/// </summary>
				public static uint Key = 2708980407u;
		}
		#endregion
}
