/*
 * Carries an emoticon display request and the notice sent for it. EMOTICON_SHOW_REQ holds an auth
 * token and an emoticon_code. EMOTICON_SHOW_NOTI holds an error code, seat number, uid and
 * emoticon_code, all of fixed width. Encode writes Key, then each field in declaration order, and
 * Decode reads the fields back starting eight bytes past startOffset.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace CYDARIA.Packet
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class EMOTICON_SHOW_REQ : IProtocol
    {
        public static uint Key = 2570660202;
        public EMOTICON_SHOW_REQ()
        {
            auth_token = string.Empty;
            emoticon_code = 0;
        }

        private uint GetKey()
        {
            return Key;
        }


        public string auth_token;
        public Int32 emoticon_code;

        public override bool Encode(MemoryStream stream)
        {
            Int16 len = 0;

            stream.Write(BitConverter.GetBytes(Key), 0, 4);



            len =(Int16 ) Encoding.UTF8.GetBytes(auth_token).Length;
            stream.Write(BitConverter.GetBytes(len), 0, 2);
            stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);

            // Marshal.SizeOf on an Int32 gives 4, so exactly four bytes follow the token bytes.
            stream.Write(BitConverter.GetBytes(emoticon_code), 0, (int)Marshal.SizeOf(emoticon_code));

            return true;
        }
        /// <summary>
        /// For a token of n UTF-8 bytes, the result is 8 + 2 + n + 4, so an empty token gives 14.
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


            emoticon_code = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
            currentOffset += 4;


            return currentOffset;
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class EMOTICON_SHOW_NOTI : IProtocol
    {
        public static uint Key = 3227275356;
        public EMOTICON_SHOW_NOTI()
        {
            err = 0;
            seat_no = 0;
            uid = 0;
            emoticon_code = 0;
        }

        private uint GetKey()
        {
            return Key;
        }


        public Int32 err;
        public Int32 seat_no;
        public UInt64 uid;
        public Int32 emoticon_code;

        /// <summary>
        /// The notice has no length prefixes, so after the 4-byte Key it always writes 4 + 4 + 8 +
        /// 4 = 20 bytes.
        /// </summary>
        public override bool Encode(MemoryStream stream)
        {
            Int16 len = 0;

            stream.Write(BitConverter.GetBytes(Key), 0, 4);


            stream.Write(BitConverter.GetBytes(err), 0, (int)Marshal.SizeOf(err));


            stream.Write(BitConverter.GetBytes(seat_no), 0, (int)Marshal.SizeOf(seat_no));


            stream.Write(BitConverter.GetBytes(uid), 0, (int)Marshal.SizeOf(uid));


            stream.Write(BitConverter.GetBytes(emoticon_code), 0, (int)Marshal.SizeOf(emoticon_code));

            return true;
        }
        /// <summary>
        /// With no strings, the layout is fixed: err at 8, seat_no at 12, uid at 16 and
        /// emoticon_code at 24, so 28 is always returned.
        /// </summary>
        public override int Decode(byte[] byteArray, int startOffset = 0)
        {
            var currentOffset = 8;

            Int16 len = 0;

            err = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
            currentOffset += 4;


            seat_no = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
            currentOffset += 4;


            uid = BitConverter.ToUInt64(byteArray, startOffset + currentOffset);
            currentOffset += 8;


            emoticon_code = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
            currentOffset += 4;


            return currentOffset;
        }
    }


}
