/*
 * Sends and receives typed messages over a PacketSocket. Writes serialize with Serializer, then
 * encrypt when a crypto provider is set, and reads reverse this by decrypting before
 * deserializing. Until SetCryptoProvider is called, both directions pass bytes through unchanged,
 * so both peers must switch at the same message. Empty frames, as sent by the keepalive methods,
 * read back as null.
 */
using System;

using TORLAFEN.Data;
using TORLAFEN.Protocol;
using System.Security.Cryptography;
using System.IO;

namespace TORLAFEN.CommLib
{
    public class ProtoSocket : IDisposable
    {
        PacketSocket m_Socket;
        private System.Security.Cryptography.ICryptoTransform m_encryptor;
        private System.Security.Cryptography.ICryptoTransform m_decryptor;

        public ProtoSocket(PacketSocket socket)
        {
            m_Socket = socket;
        }

        /// <summary>
        /// Blocks for one frame; a zero-length frame returns null without touching the decryptor or
        /// the serializer.
        /// </summary>
        public T Read<T>() where T : class, new()
        {
            byte[] b = m_Socket.Read();
            if (b != null && b.Length > 0)
                return Serializer.Deserialize<T>(Decrypt(b));
            else
                return null;
        }

        public IAsyncResult BeginRead(AsyncCallback callback)
        {
            return m_Socket.BeginRead(callback);
        }

        /// <summary>
        /// Completes a read started by BeginRead; default(T) is null here because T is constrained
        /// to a class.
        /// </summary>
        public T EndRead<T>(IAsyncResult ar) where T : class, new()
        {
            byte[] b = m_Socket.EndRead(ar);
            if (b != null && b.Length > 0)
                return Serializer.Deserialize<T>(Decrypt(b));
            else
                return default(T);
        }

        private byte[] Decrypt(byte[] src)
        {
            int len = src.Length;
            return Decrypt(src, ref len);
        }

        /// <summary>
        /// Streams the whole ciphertext through a CryptoStream into a new array; with no decryptor
        /// the input array itself is returned.
        /// </summary>
        private byte[] Decrypt(byte[] src, ref int len)
        {
            if (m_decryptor == null)
                return src;
            MemoryStream ms = new MemoryStream(src);
            CryptoStream cs = new CryptoStream(ms, m_decryptor, CryptoStreamMode.Read);
            MemoryStream buf = new MemoryStream();
            cs.CopyTo(buf);
            return buf.ToArray();
        }

        /// <summary>
        /// FlushFinalBlock writes the last padded block before the bytes are taken from ms.
        /// </summary>
        private byte[] Encrypt(byte[] data)
        {
            if (m_encryptor == null)
                return data;
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, m_encryptor, CryptoStreamMode.Write);
            cs.Write(data, 0, data.Length);
            cs.FlushFinalBlock();
            return ms.ToArray();
        }

        /// <summary>
        /// Both transforms come from the same provider, so its key and IV must match the peer's.
        /// </summary>
        public void SetCryptoProvider(SymmetricAlgorithm provider)
        {
            this.m_encryptor = provider.CreateEncryptor();
            this.m_decryptor = provider.CreateDecryptor();
        }

        public void Write<T>(T item)
        {
            m_Socket.Write(Encrypt(Serializer.Serialize<T>(item)));
        }

        public IAsyncResult BeginWrite<T>(T item, AsyncCallback callback)
        {
            return m_Socket.BeginWrite(Encrypt(Serializer.Serialize<T>(item)), callback, this);
        }

        public void EndWrite(IAsyncResult ar)
        {
            m_Socket.EndWrite(ar);
        }

        public void Close()
        {
            m_Socket.Close();
        }

        #region IDisposable Members

        public void Dispose()
        {
            m_Socket.Dispose();
        }

        #endregion

        /// <summary>
        /// Shared empty payload, framed as a bare zero-length prefix that skips serialization and
        /// encryption.
        /// </summary>
        static byte[] ping = new byte[0];
        internal IAsyncResult WriteKeepAlive(AsyncCallback callback)
        {
            return m_Socket.BeginWrite(ping, callback, this);
        }

        internal void WriteKeepAliveSync()
        {
            m_Socket.Write(ping);
        }

        public string GetStats()
        {
            return m_Socket.GetStats();
        }

        public void DropQueue()
        {
            m_Socket.DropQueue();
        }
    }
}
