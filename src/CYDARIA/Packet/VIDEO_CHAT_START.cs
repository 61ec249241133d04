/*
 * Handles the start of a video chat as three messages. The request holds an auth token, a to_uid
 * and a video_chat_id. The reply holds an error code plus the same to_uid and video_chat_id. The
 * notice holds an error code, the sender's seat, uid and name, and a video_chat_id. Only the
 * request and the notice contain strings, each written as a signed 16-bit UTF-8 byte count
 * followed by the bytes. Each Decode starts eight bytes past startOffset and returns the offset
 * after its last field.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace CYDARIA.Packet
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class VIDEO_CHAT_START_REQ : IProtocol
    {
        public static uint Key = 4149599855;
        public VIDEO_CHAT_START_REQ()
        {
            auth_token = string.Empty;
            to_uid = 0;
            video_chat_id = 0;
        }

        private uint GetKey()
        {
            return Key;
        }


        public string auth_token;
        public UInt64 to_uid;
        public Int32 video_chat_id;

        public override bool Encode(MemoryStream stream)
        {
            Int16 len = 0;

            stream.Write(BitConverter.GetBytes(Key), 0, 4);



            len =(Int16 ) Encoding.UTF8.GetBytes(auth_token).Length;
            stream.Write(BitConverter.GetBytes(len), 0, 2);
            stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);

            // to_uid is written as 8 bytes and video_chat_id as 4 right after the token, so the
            // request body is 2 + n + 12 bytes for a token of n bytes.
            stream.Write(BitConverter.GetBytes(to_uid), 0, (int)Marshal.SizeOf(to_uid));


            stream.Write(BitConverter.GetBytes(video_chat_id), 0, (int)Marshal.SizeOf(video_chat_id));

            return true;
        }
        /// <summary>
        /// With token "abc" at startOffset 0, to_uid is read at 13 and video_chat_id at 21, and 25
        /// is returned.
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


            to_uid = BitConverter.ToUInt64(byteArray, startOffset + currentOffset);
            currentOffset += 8;


            video_chat_id = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
            currentOffset += 4;


            return currentOffset;
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class VIDEO_CHAT_START_RES : IProtocol
    {
        public static uint Key = 4149599857;
        public VIDEO_CHAT_START_RES()
        {
            err = 0;
            to_uid = 0;
            video_chat_id = 0;
        }

        private uint GetKey()
        {
            return Key;
        }


        public Int32 err;
        public UInt64 to_uid;
        public Int32 video_chat_id;

        public override bool Encode(MemoryStream stream)
        {
            Int16 len = 0;

            stream.Write(BitConverter.GetBytes(Key), 0, 4);


            stream.Write(BitConverter.GetBytes(err), 0, (int)Marshal.SizeOf(err));


            stream.Write(BitConverter.GetBytes(to_uid), 0, (int)Marshal.SizeOf(to_uid));


            stream.Write(BitConverter.GetBytes(video_chat_id), 0, (int)Marshal.SizeOf(video_chat_id));

            return true;
        }
        /// <summary>
        /// Fixed layout: err at 8, to_uid at 12 and video_chat_id at 20, so 24 is returned whatever
        /// the content.
        /// </summary>
        public override int Decode(byte[] byteArray, int startOffset = 0)
        {
            var currentOffset = 8;

            Int16 len = 0;

            err = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
            currentOffset += 4;


            to_uid = BitConverter.ToUInt64(byteArray, startOffset + currentOffset);
            currentOffset += 8;


            video_chat_id = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
            currentOffset += 4;


            return currentOffset;
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class VIDEO_CHAT_START_NOTI : IProtocol
    {
        public static uint Key = 3792676353;
        public VIDEO_CHAT_START_NOTI()
        {
            err = 0;
            from_seat_no = 0;
            from_uid = 0;
            from_name = string.Empty;
            video_chat_id = 0;
        }

        private uint GetKey()
        {
            return Key;
        }


        public Int32 err;
        public Int32 from_seat_no;
        public UInt64 from_uid;
        public string from_name;
        public Int32 video_chat_id;

        public override bool Encode(MemoryStream stream)
        {
            Int16 len = 0;

            stream.Write(BitConverter.GetBytes(Key), 0, 4);


            stream.Write(BitConverter.GetBytes(err), 0, (int)Marshal.SizeOf(err));


            stream.Write(BitConverter.GetBytes(from_seat_no), 0, (int)Marshal.SizeOf(from_seat_no));


            stream.Write(BitConverter.GetBytes(from_uid), 0, (int)Marshal.SizeOf(from_uid));


            // from_name is the only variable-length field and sits between the fixed header fields
            // and video_chat_id, so where video_chat_id lands depends on the name's byte length.
            len =(Int16 ) Encoding.UTF8.GetBytes(from_name).Length;
            stream.Write(BitConverter.GetBytes(len), 0, 2);
            stream.Write(Encoding.UTF8.GetBytes(from_name), 0, len);

            stream.Write(BitConverter.GetBytes(video_chat_id), 0, (int)Marshal.SizeOf(video_chat_id));

            return true;
        }
        /// <summary>
        /// A name of n bytes puts its prefix at 24 and video_chat_id at 26 + n, and 30 + n is
        /// returned. An empty name gives 30.
        /// </summary>
        public override int Decode(byte[] byteArray, int startOffset = 0)
        {
            var currentOffset = 8;

            Int16 len = 0;

            err = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
            currentOffset += 4;


            from_seat_no = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
            currentOffset += 4;


            from_uid = BitConverter.ToUInt64(byteArray, startOffset + currentOffset);
            currentOffset += 8;


            len = BitConverter.ToInt16(byteArray, startOffset + currentOffset);
            currentOffset += 2;

            from_name = string.Empty;
            // A negative prefix makes this array allocation throw, and a prefix longer than the
            // remaining bytes makes BlockCopy throw. Either way, err, from_seat_no and from_uid
            // keep the values already decoded into them.
            byte[] data1 = new byte[len];
            Buffer.BlockCopy(byteArray, startOffset + currentOffset, data1, 0, len);
            from_name = Encoding.UTF8.GetString(data1);
            currentOffset += len;


            video_chat_id = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
            currentOffset += 4;


            return currentOffset;
        }
    }
}
