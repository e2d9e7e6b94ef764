// Stand-in for ProtoSharp.Core, the external serialization library of the first commit, which no
// registry serves. It holds only what CommLib calls (TagAttribute, MessageWriter, MessageReader,
// Serializer) and hands the Protocol Buffers encoding to protobuf-net: each type's model is built from
// its public [Tag(n)] fields, those of its base classes included, so that no inheritance shows on the wire.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ProtoBuf.Meta;

namespace ProtoSharp.Core
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class TagAttribute : Attribute
	{
		public readonly int Number;

		public TagAttribute(int number) { Number = number; }
	}

	public static class Serializer
	{
		static readonly RuntimeTypeModel Model = CreateModel();
		static readonly HashSet<Type> Known = new HashSet<Type>();

		static RuntimeTypeModel CreateModel()
		{
			RuntimeTypeModel model = RuntimeTypeModel.Create();
			model.AutoAddMissingTypes = false;
			model.IncludeDateTimeKind = true;
			return model;
		}

		public static void Serialize<T>(MessageWriter writer, T item)
		{
			Prepare(item != null ? item.GetType() : typeof(T));
			Model.Serialize(writer.Stream, item);
		}

		internal static object Deserialize(Stream source, object item, Type type)
		{
			Prepare(type);
			return Model.Deserialize(source, item, type);
		}

		static void Prepare(Type type)
		{
			lock (Known) Add(type);
		}

		// Adds a message type and, through its [Tag] fields, every message type it can reach.
		static void Add(Type type)
		{
			if (type.IsArray && type != typeof(byte[])) type = type.GetElementType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) type = type.GetGenericArguments()[0];
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (!type.IsClass || type == typeof(string) || type == typeof(byte[]) || !Known.Add(type)) return;
			MetaType meta = Model.Add(type, false);
			meta.UseConstructor = true;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				TagAttribute tag = (TagAttribute)Attribute.GetCustomAttribute(field, typeof(TagAttribute));
				if (tag == null) continue;
				meta.AddField(tag.Number, field.Name);
				Add(field.FieldType);
			}
		}
	}

	public class MessageWriter
	{
		internal readonly Stream Stream;

		public MessageWriter(Stream stream) { Stream = stream; }

		public static byte[] Write<T>(T item)
		{
			MemoryStream ms = new MemoryStream();
			Write(item, ms);
			return ms.ToArray();
		}

		public static void Write<T>(T item, Stream stream)
		{
			Serializer.Serialize(new MessageWriter(stream), item);
		}
	}

	public static class MessageReader
	{
		public static T Read<T>(byte[] src) where T : class, new()
		{
			return ReadSegment<T>(src, src.Length);
		}

		public static T ReadSegment<T>(byte[] src, int len) where T : class, new()
		{
			return (T)Serializer.Deserialize(new MemoryStream(src, 0, len), new T(), typeof(T));
		}

		public static T Read<T>(byte[] src, T item)
		{
			return (T)Serializer.Deserialize(new MemoryStream(src), item, typeof(T));
		}
	}
}
