/*
 * Converts a gem-change request and its reply to and from bytes. ADD_GEM_REQ carries an auth token
 * and a signed delta. ADD_GEM_RES carries an error code and an unsigned gem count. Each Encode
 * appends Key to the stream, then writes the fields in declaration order. Each Decode reads the
 * same fields back, starting eight bytes past startOffset, and returns the offset just past the
 * last field it read.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace CYDARIA.Packet
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class ADD_GEM_REQ : IProtocol
    {
        public static uint Key = 2017462189;
        public ADD_GEM_REQ()
        {
            auth_token = string.Empty;
            delta_gem = 0;
        }

        private uint GetKey()
        {
            return Key;
        }


        public string auth_token;
        public Int64 delta_gem;

        public override bool Encode(MemoryStream stream)
        {
            Int16 len = 0;

            stream.Write(BitConverter.GetBytes(Key), 0, 4);



            // The prefix is the UTF-8 byte count, not the character count, cast to a signed 16-bit
            // value, so the token must fit in 32767 bytes. An empty token writes a zero prefix and
            // no bytes.
            len =(Int16 ) Encoding.UTF8.GetBytes(auth_token).Length;
            stream.Write(BitConverter.GetBytes(len), 0, 2);
            stream.Write(Encoding.UTF8.GetBytes(auth_token), 0, len);

            stream.Write(BitConverter.GetBytes(delta_gem), 0, (int)Marshal.SizeOf(delta_gem));

            return true;
        }
        /// <summary>
        /// Trace with startOffset 0 and token "abc": the prefix is read at 8, the token bytes at 10
        /// to 12 and delta_gem at 13 to 20, so 21 is returned.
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


            delta_gem = BitConverter.ToInt64(byteArray, startOffset + currentOffset);
            currentOffset += 8;


            return currentOffset;
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class ADD_GEM_RES : IProtocol
    {
        public static uint Key = 2017462191;
        public ADD_GEM_RES()
        {
            err = 0;
            gem = 0;
        }

        private uint GetKey()
        {
            return Key;
        }


        public Int32 err;
        public UInt64 gem;

        public override bool Encode(MemoryStream stream)
        {
            Int16 len = 0;

            stream.Write(BitConverter.GetBytes(Key), 0, 4);


            stream.Write(BitConverter.GetBytes(err), 0, (int)Marshal.SizeOf(err));

            stream.Write(BitConverter.GetBytes(gem), 0, (int)Marshal.SizeOf(gem));

            return true;
        }
        /// <summary>
        /// Both reply fields have a fixed width, so this always returns 8 + 4 + 8 = 20.
        /// </summary>
        public override int Decode(byte[] byteArray, int startOffset = 0)
        {
            var currentOffset = 8;

            Int16 len = 0;

            err = BitConverter.ToInt32(byteArray, startOffset + currentOffset);
            currentOffset += 4;


            gem = BitConverter.ToUInt64(byteArray, startOffset + currentOffset);
            currentOffset += 8;


            return currentOffset;
        }
    }
}
