/*
 * Carries chat text between client and server. CHAT_REQ holds an auth token and a message.
 * CHAT_NOTI holds an error code, seat number, uid, sender name and message. Every string is
 * written as a signed 16-bit UTF-8 byte count followed by the bytes, and in the notification the
 * fixed-width fields come before the strings. Encode appends at the stream's current position,
 * while Decode reads from a byte array and returns the offset past its last field.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;



/// <summary>
/// 채팅 요청 
/// </summary>
namespace CYDARIA.Packet
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class CHAT_REQ : IProtocol
    {
        public static uint Key = 2501111916;

        public CHAT_REQ()
        {
            auth_token = string.Empty;
            msg = string.Empty;
        }

        private uint GetKey()
        {
            return Key;
        }


        public string auth_token;
        public string msg;

        public override bool Encode(MemoryStream stream)
        {
            Int16 len = 0;

            stream.Write(BitConverter.GetBytes(Key), 0, 4);



            len =(Int16 ) Encoding.UTF8.GetBytes(auth_token).Length;
            stream.Write(BitConverter.GetBytes(len), 0, 2);
            stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);

            // Each string has its own prefix, so the two lengths are independent. The 32767 limit
            // is in bytes, so 100 Hangul syllables, at three UTF-8 bytes each, use 300 of it.
            len =(Int16 ) Encoding.UTF8.GetBytes(msg).Length;
            stream.Write(BitConverter.GetBytes(len), 0, 2);
            stream.Write(Encoding.UTF8.GetBytes(msg), 0, len);

            return true;
        }
        /// <summary>
        /// Trace with auth_token "ab" and msg "hi" at startOffset 0: the first prefix is read at 8
        /// and the token at 10 and 11. The second prefix is at 12 and the message at 14 and 15, so
        /// 16 is returned.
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

            // len still holds the token's length here, so it must be read again for the message.
            // The message prefix starts right after the token bytes, with no padding.
            len = BitConverter.ToInt16(byteArray, startOffset + currentOffset);
            currentOffset += 2;

            msg = string.Empty;
            byte[] data2 = new byte[len];
            Buffer.BlockCopy(byteArray, startOffset + currentOffset, data2, 0, len);
            msg = Encoding.UTF8.GetString(data2);
            currentOffset += len;


            return currentOffset;
        }
    }


    /// <summary>
    /// 채팅 통지 
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class CHAT_NOTI : IProtocol
    {
        public static uint Key = 932181918;

        public CHAT_NOTI()
        {
            err = 0;
            seat_no = 0;
            uid = 0;
            name = string.Empty;
            msg = string.Empty;
        }

        private uint GetKey()
        {
            return Key;
        }


        public Int32 err;
        public Int32 seat_no;
        public UInt64 uid;
        public string name;
        public string msg;

        public override bool Encode(MemoryStream stream)
        {
            Int16 len = 0;

            stream.Write(BitConverter.GetBytes(Key), 0, 4);


            stream.Write(BitConverter.GetBytes(err), 0, (int)Marshal.SizeOf(err));


            stream.Write(BitConverter.GetBytes(seat_no), 0, (int)Marshal.SizeOf(seat_no));


            stream.Write(BitConverter.GetBytes(uid), 0, (int)Marshal.SizeOf(uid));


            len =(Int16 ) Encoding.UTF8.GetBytes(name).Length;
            stream.Write(BitConverter.GetBytes(len), 0, 2);
            stream.Write(Encoding.UTF8.GetBytes(name), 0, len);

            len =(Int16 ) Encoding.UTF8.GetBytes(msg).Length;
            stream.Write(BitConverter.GetBytes(len), 0, 2);
            stream.Write(Encoding.UTF8.GetBytes(msg), 0, len);

            return true;
        }
        /// <summary>
        /// The fixed fields take 4 + 4 + 8 bytes from offset 8, so the name prefix is always read
        /// at startOffset + 24. For a name of n bytes, the message prefix follows at 26 + n.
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


            len = BitConverter.ToInt16(byteArray, startOffset + currentOffset);
            currentOffset += 2;

            name = string.Empty;
            byte[] data1 = new byte[len];
            Buffer.BlockCopy(byteArray, startOffset + currentOffset, data1, 0, len);
            name = Encoding.UTF8.GetString(data1);
            currentOffset += len;

            len = BitConverter.ToInt16(byteArray, startOffset + currentOffset);
            currentOffset += 2;

            msg = string.Empty;
            byte[] data2 = new byte[len];
            Buffer.BlockCopy(byteArray, startOffset + currentOffset, data2, 0, len);
            msg = Encoding.UTF8.GetString(data2);
            currentOffset += len;


            return currentOffset;
        }
    }
}
