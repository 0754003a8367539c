// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJavaException). There
// is no JVM: a Java class is a stand-in object registered by the Java class name
// (AndroidJavaClass.Register), and CallStatic/Call/GetStatic reach its public members of the Java
// method's name (same argument count) by reflection. java.util.ArrayList and java.util.HashMap are built
// in. AndroidJavaObjects passed as arguments reach the stand-in as what they hold (a List<object>, a
// Dictionary<string, object>). A class nobody registered throws AndroidJavaException, as a missing class
// does on a device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		/// <summary>What the Java object is here.</summary>
		public object target { get; protected set; }

		protected AndroidJavaObject() { }

		public AndroidJavaObject(string className, params object[] args)
		{
			switch (className)
			{
				case "java.util.ArrayList": target = new JavaArrayList(); break;
				case "java.util.HashMap": target = new JavaHashMap(); break;
				default: target = AndroidJavaClass.Find(className); break;
			}
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, args)); }

		public T Get<T>(string fieldName) { return GetStatic<T>(fieldName); }

		public T GetStatic<T>(string fieldName)
		{
			Type type = target as Type ?? target.GetType();
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
			FieldInfo field = type.GetField(fieldName, flags);
			if (field != null) return Convert<T>(field.GetValue(field.IsStatic ? null : target));
			PropertyInfo property = type.GetProperty(fieldName, flags);
			if (property == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
			return Convert<T>(property.GetValue(property.GetGetMethod().IsStatic ? null : target));
		}

		object Invoke(string methodName, object[] args)
		{
			args = (args ?? new object[0]).Select(a => a is AndroidJavaObject o ? o.target : a).ToArray();
			Type type = target as Type ?? target.GetType();
			MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			if (method == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
			ParameterInfo[] parameters = method.GetParameters();
			for (int i = 0; i < args.Length; i++)
			{
				Type p = parameters[i].ParameterType;
				if (args[i] != null && !p.IsInstanceOfType(args[i])) args[i] = System.Convert.ChangeType(args[i], p);
			}
			try
			{
				return method.Invoke(method.IsStatic ? null : target, args);
			}
			catch (TargetInvocationException ex)
			{
				throw new AndroidJavaException(ex.InnerException.Message);
			}
		}

		static T Convert<T>(object value)
		{
			if (value == null) return default(T);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject { target = value };
			if (value is T t) return t;
			return (T)System.Convert.ChangeType(value, typeof(T));
		}

		public void Dispose() { }

		/// <summary>java.util.ArrayList.</summary>
		public class JavaArrayList : List<object>
		{
			public bool add(object item) { Add(item); return true; }
			public int size() { return Count; }
			public object get(int index) { return this[index]; }
		}

		/// <summary>java.util.HashMap.</summary>
		public class JavaHashMap : Dictionary<string, object>
		{
			public object put(string key, object value)
			{
				object old;
				TryGetValue(key, out old);
				this[key] = value;
				return old;
			}

			public object get(string key)
			{
				object value;
				TryGetValue(key, out value);
				return value;
			}
		}
	}

	/// <summary>A Java class: the stand-in registered under its name.</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		static readonly Dictionary<string, object> s_classes = new Dictionary<string, object>();

		/// <summary>Makes standIn answer for the Java class className (a Type for static members only).</summary>
		public static void Register(string className, object standIn) { s_classes[className] = standIn; }

		public static void Unregister(string className) { s_classes.Remove(className); }

		internal static object Find(string className)
		{
			object standIn;
			if (!s_classes.TryGetValue(className, out standIn)) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			return standIn;
		}

		public AndroidJavaClass(string className)
		{
			target = Find(className);
		}
	}
}
