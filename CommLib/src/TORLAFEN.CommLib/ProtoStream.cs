/*
 * Puts object messages on a PacketStream: Serializer turns items into bytes, and each packet is
 * encrypted once SetCryptoProvider has been called. Reads decrypt and deserialize, but return null
 * for an empty packet. Keep-alives send an empty packet that skips encryption.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using TORLAFEN.Protocol;

namespace TORLAFEN.CommLib
{
	public class ProtoStream : IDisposable
	{
		/// <summary>
		/// PacketStream frames this as a zero length header, which Decode returns as an empty
		/// packet and the read methods turn into null.
		/// </summary>
		private static byte[] ping = new byte[]{};

		private PacketStream m_Stream;
		private ICryptoTransform m_encryptor;
		private ICryptoTransform m_decryptor;

		public ProtoStream(PacketStream stream)
		{
			m_Stream = stream;
		}

		public T Read<T>() where T : class, new()
		{
			byte [] data = m_Stream.Read();
			// A null or empty packet, such as a keep-alive, gives null instead of a deserialized
			// object.
			if (data != null && data.Length > 0)
			{
				return Serializer.Deserialize<T>(Decrypt(data));
			}
			return null;
		}

		public IAsyncResult BeginRead(AsyncCallback callback)
		{
			return m_Stream.BeginRead(callback);
		}

		public T EndRead<T>(IAsyncResult ar) where T : class, new()
		{
			byte [] data = m_Stream.EndRead(ar);
			if (data != null && data.Length > 0)
			{
				return Serializer.Deserialize<T>(Decrypt(data));
			}
			return null;
		}

		/// <summary>
		/// Returns the input unchanged until SetCryptoProvider is called; otherwise reads all of it
		/// through a CryptoStream.
		/// </summary>
		private byte[] Decrypt(byte[] src)
		{
			if (m_decryptor != null)
			{
				MemoryStream inStream = new MemoryStream(src);
				CryptoStream decryptStream = new CryptoStream(inStream, m_decryptor, CryptoStreamMode.Read);
				MemoryStream dstBuf = new MemoryStream();
				decryptStream.CopyTo(dstBuf);
				return dstBuf.ToArray();
			}
			return src;
		}

		private byte[] Encrypt(byte[] data)
		{
			if (m_encryptor != null)
			{
				MemoryStream memStream = new MemoryStream();
				CryptoStream encryptStream = new CryptoStream(memStream, m_encryptor, CryptoStreamMode.Write);
				encryptStream.Write(data, 0, data.Length);
				// FlushFinalBlock writes the final padded block, which must be in memStream before
				// ToArray.
				encryptStream.FlushFinalBlock();
				return memStream.ToArray();
			}
			return data;
		}

		/// <summary>
		/// Both transforms come from one provider, so the peer needs the same key and IV; packets
		/// before this call pass through unencrypted.
		/// </summary>
		public void SetCryptoProvider(SymmetricAlgorithm provider)
		{
			m_encryptor = provider.CreateEncryptor();
			m_decryptor = provider.CreateDecryptor();
		}

		public void Write<T>(T item)
		{
			m_Stream.Write(Encrypt(Serializer.Serialize(item)));
		}

		public IAsyncResult BeginWrite<T>(T item, AsyncCallback callback)
		{
			return m_Stream.BeginWrite(Encrypt(Serializer.Serialize(item)), callback);
		}

		public void EndWrite(IAsyncResult ar)
		{
			m_Stream.EndWrite(ar);
		}

		public void Close()
		{
			m_Stream.Close();
		}

		public void Dispose()
		{
			m_Stream.Dispose();
		}

		/// <summary>
		/// Sends the empty ping directly, bypassing Serialize and Encrypt.
		/// </summary>
		internal IAsyncResult WriteKeepAlive(AsyncCallback callback)
		{
			return m_Stream.BeginWrite(ping, callback);
		}
	
		internal void WriteKeepAliveSync()
		{
			m_Stream.Write(ping);
		}

		public string GetStats()
		{
			return m_Stream.GetStats();
		}

		public void DropQueue()
		{
			m_Stream.DropQueue();
		}
	}
}
