/*
 * Builds, once for each type T, a dictionary of T's public instance fields keyed by name, each
 * paired with emitted IL delegates that read and write it as object, plus a delegate that creates
 * new instances. Both static fields are filled when FieldCache<T> is first used: MakeCreator runs
 * first, then GetFields, whose Field<T> constructor calls back into MakeSetter and MakeGetter.
 * Field<T> also picks an IsDefault predicate from the field type.
 */
namespace TORLAFEN
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;

	/// <summary>
	/// Static fields of a generic class exist once per closed type, so FieldCache&lt;A&gt; and
	/// FieldCache&lt;B&gt; each build their own field list and creator.
	/// </summary>
	public static class FieldCache<T>
	{
		public static CreatorDelegate<T> Creator = MakeCreator();

		public static FieldList<T> Fields = GetFields();

		private static FieldList<T> GetFields()
		{
			FieldList<T> res = new FieldList<T>();
			Type type = typeof(T);
			FieldInfo[] fis = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
			foreach(FieldInfo fi in fis)
				res.Add(fi.Name, new Field<T>(fi));
			return res;
		}

		public static CreatorDelegate<T> MakeCreator()
		{
			Type type = typeof(T);
			// GetConstructor(Type.EmptyTypes) returns only a public parameterless constructor;
			// structs report none, so they and classes without one fall back to
			// Activator.CreateInstance<T>.
			ConstructorInfo ctorInfo = type.GetConstructor(Type.EmptyTypes);
			if(ctorInfo != null)
			{
				System.Reflection.Emit.DynamicMethod meth = new System.Reflection.Emit.DynamicMethod(
					String.Format("DynamicCreate{0}", type.Name), type, null, type, true);
				System.Reflection.Emit.ILGenerator emit = meth.GetILGenerator();
				emit.Emit(System.Reflection.Emit.OpCodes.Newobj, ctorInfo);
				emit.Emit(System.Reflection.Emit.OpCodes.Ret);
				return (CreatorDelegate<T>)meth.CreateDelegate(typeof(CreatorDelegate<T>));
			}
			else
			{
				return delegate() { return Activator.CreateInstance<T>(); };
			}
		}
	
		public static SetterDelegate<T> MakeSetter(FieldInfo fi)
		{
			Type dt = typeof(T);
			System.Reflection.Emit.DynamicMethod meth = new System.Reflection.Emit.DynamicMethod(
				String.Format("DynamicSet{0}", fi.Name), null, new Type[] {typeof(T), typeof(object)}, dt, true);
			System.Reflection.Emit.ILGenerator emit = meth.GetILGenerator();
			emit.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
			emit.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
			// The value arrives as object: value-type fields are unboxed, so a null value throws
			// NullReferenceException, and reference-type fields are cast; a value of the wrong
			// type fails with InvalidCastException.
			if(fi.FieldType.IsValueType)
				emit.Emit(System.Reflection.Emit.OpCodes.Unbox_Any, fi.FieldType);
			else
				emit.Emit(System.Reflection.Emit.OpCodes.Castclass, fi.FieldType);
			emit.Emit(System.Reflection.Emit.OpCodes.Stfld, fi);
			emit.Emit(System.Reflection.Emit.OpCodes.Ret);
			return (SetterDelegate<T>)meth.CreateDelegate(typeof(SetterDelegate<T>));
		}

		public static GetterDelegate<T> MakeGetter(FieldInfo fi)
		{
			Type dt = typeof(T);
			System.Reflection.Emit.DynamicMethod meth = new System.Reflection.Emit.DynamicMethod(
				String.Format("DynamicGet{0}", fi.Name), typeof(object), new Type[] {typeof(T)}, dt, true);
			System.Reflection.Emit.ILGenerator emit = meth.GetILGenerator();
			emit.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
			emit.Emit(System.Reflection.Emit.OpCodes.Ldfld, fi);
			// Value-type fields are boxed so every getter can return object; the getter for an int
			// field holding 5 returns a boxed 5.
			if(fi.FieldType.IsValueType)
				emit.Emit(System.Reflection.Emit.OpCodes.Box, fi.FieldType);
			emit.Emit(System.Reflection.Emit.OpCodes.Ret);
			return (GetterDelegate<T>)meth.CreateDelegate(typeof(GetterDelegate<T>));
		}
	}

	public class FieldList<T> : Dictionary<string, Field<T>> { }

	public class Field<T>
	{
		public readonly Type FieldType;
		public readonly FieldInfo Info;
		public readonly string Name;
		public readonly Predicate<object> IsDefault;
		private readonly SetterDelegate<T> m_Setter;
		private readonly GetterDelegate<T> m_Getter;

		public Field(FieldInfo info)
		{
			Info = info;
			FieldType = Info.FieldType;
			Name = Info.Name;
			m_Setter = FieldCache<T>.MakeSetter(info);
			m_Getter = FieldCache<T>.MakeGetter(info);
			IsDefault = GetIsDefault(FieldType);
		}

		public void SetValue(T obj, object value)
		{
			m_Setter(obj, value);
		}

		public object GetValue(T obj)
		{
			return m_Getter(obj);
		}

		/// <summary>
		/// The first matching test wins: any class type counts as default only when null; int,
		/// double, float, bool, enums and DateTime compare against 0, false or DateTime.MinValue;
		/// and any other struct, such as a long holding 0, is never reported as default.
		/// </summary>
		public static Predicate<object> GetIsDefault(Type type)
		{
			if(type.IsClass)
				return delegate(object val) { return val == null; };
			if(type == typeof(int))
				return delegate(object val) { return (int)val == 0; };
			if(type == typeof(double))
				return delegate(object val) { return (double)val == 0.0; };
			if(type == typeof(float))
				return delegate(object val) { return (float)val == 0.0f; };
			if(type == typeof(bool))
				return delegate(object val) { return (bool)val == false; };
			if(type.IsEnum)
				return delegate(object val) { return (int)val == 0; };
			if(type == typeof(DateTime))
				return delegate(object val) { return (DateTime)val == DateTime.MinValue; };
				
			// for all other structures if any
			return delegate(object val) { return false; };
		}
	}
	
	internal class Test
	{
		object m_Obj = null;
		private object Obj { get { return m_Obj; } set { m_Obj = value; } }

		int m_Int = 0;
		private object Int { get { return m_Int; } set { m_Int = (int)value; } }
		
		TestEnum m_Enum = default(TestEnum);
		private object Enum { get { return m_Enum; } set { m_Enum = (TestEnum)value; } }
	}

	public delegate T CreatorDelegate<T>();

	public delegate void SetterDelegate<T>(T obj, object value);

	public delegate object GetterDelegate<T>(T obj);

	internal enum TestEnum { }
}
