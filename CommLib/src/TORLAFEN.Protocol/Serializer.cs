/*
 * Thin static wrapper over ProtoSharp's MessageWriter and MessageReader that turns messages into
 * bytes and back.
 */
using System;
using System.Text;
using System.IO;
using ProtoSharp.Core;

namespace TORLAFEN.Protocol
{
    public static class Serializer
    {
        static byte[] lenbuf = new byte[4];

        public static byte[] Serialize<T>(T item)
        {
            return MessageWriter.Write(item);
        }

        public static void Serialize<T>(T item, Stream buffer)
        {
            // Truncates the stream first so no bytes from an earlier, longer message remain.
            buffer.SetLength(0);
            MessageWriter.Write(item, buffer);
        }

        /// <summary>
        /// Reserves 4 bytes, serializes after them, then seeks back and writes the body length
        /// there. For example, a 20-byte body gives a 24-byte array prefixed with 20, the framing
        /// PacketSocket reads.
        /// </summary>
        public static byte[] SerializeLen<T>(T item)
        {
            MemoryStream ms = new MemoryStream(128);
            ms.Write(lenbuf, 0, 4);
            ProtoSharp.Core.Serializer.Serialize(new MessageWriter(ms), item);
            ms.Seek(0, SeekOrigin.Begin);
            ms.Write(BitConverter.GetBytes((int)(ms.Length - 4)), 0, 4);
            return ms.ToArray();
        }

        public static T Deserialize<T>(byte[] src) where T : class, new()
        {
            return MessageReader.Read<T>(src);
        }

        public static T Deserialize<T>(byte[] src, int len) where T : class, new()
        {
            return MessageReader.ReadSegment<T>(src, len);
        }

        public static T Deserialize<T>(byte[] src, T item)
        {
            return MessageReader.Read<T>(src, item);
        }
    }
}
