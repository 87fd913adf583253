// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable, AndroidJNI):
// a Java class name names the C# class whose full name equals it ('$' for a nested class), found in the
// loaded assemblies or in Plugins; fields, properties and methods are reached by name through reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		internal Type m_type;
		internal object m_instance;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_type = FindClass(className);
			object[] values = Unwrap(args);
			foreach (ConstructorInfo c in m_type.GetConstructors()) {
				object[] converted;
				if (TryConvert(c.GetParameters(), values, out converted)) {
					m_instance = Raise(() => c.Invoke(converted));
					return;
				}
			}
			throw Fail("java.lang.NoSuchMethodError: no constructor of " + className + " takes " + values.Length + " arguments");
		}

		// The class itself: its statics.
		internal AndroidJavaObject(string className, bool isClass)
		{
			m_type = FindClass(className);
		}

		AndroidJavaObject(object instance)
		{
			m_type = instance.GetType();
			m_instance = instance;
		}

		/// <summary>
		/// Dispose does nothing in this stub, unlike Unity, which releases the Java reference the
		/// object holds.
		/// </summary>
		public void Dispose()
		{
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return Result<FieldType>(Read(fieldName, false));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return Result<FieldType>(Read(fieldName, true));
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, m_instance == null, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Result<ReturnType>(Invoke(methodName, m_instance == null, args));
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Result<ReturnType>(Invoke(methodName, true, args));
		}

		static Type FindClass(string className)
		{
			Type type;
			if (s_types.TryGetValue(className, out type)) {
				return type;
			}
			string name = className.Replace('/', '.').Replace('$', '+');
			try {
				Assembly.Load("Plugins");
			}
			catch (System.IO.IOException) {
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				type = a.GetType(name);
				if (type != null) {
					break;
				}
			}
			if (type == null) {
				throw Fail("java.lang.ClassNotFoundException: " + className);
			}
			s_types[className] = type;
			return type;
		}

		object Read(string name, bool isStatic)
		{
			BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			FieldInfo f = m_type.GetField(name, flags);
			if (f != null) {
				return f.GetValue(isStatic ? null : m_instance);
			}
			PropertyInfo p = m_type.GetProperty(name, flags);
			if (p != null) {
				return Raise(() => p.GetValue(isStatic ? null : m_instance));
			}
			throw Fail("java.lang.NoSuchFieldError: no field with name='" + name + "' in class " + m_type.FullName);
		}

		object Invoke(string methodName, bool isStatic, object[] args)
		{
			object[] values = Unwrap(args);
			BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			foreach (MethodInfo m in m_type.GetMethods(flags)) {
				object[] converted;
				if (m.Name == methodName && TryConvert(m.GetParameters(), values, out converted)) {
					return Raise(() => m.Invoke(isStatic ? null : m_instance, converted));
				}
			}
			throw Fail("java.lang.NoSuchMethodError: no " + (isStatic ? "static " : "") + "method with name='" + methodName + "' taking " + values.Length + " arguments in class " + m_type.FullName);
		}

		static object[] Unwrap(object[] args)
		{
			if (args == null) {
				return new object[0];
			}
			object[] values = new object[args.Length];
			for (int i = 0; i < args.Length; i++) {
				AndroidJavaObject o = args[i] as AndroidJavaObject;
				values[i] = o != null ? o.m_instance : args[i];
			}
			return values;
		}

		// Numbers are converted to the parameter's type, as JNI widens them.
		static bool TryConvert(ParameterInfo[] parameters, object[] values, out object[] converted)
		{
			converted = null;
			if (parameters.Length != values.Length) {
				return false;
			}
			object[] result = new object[values.Length];
			for (int i = 0; i < values.Length; i++) {
				Type t = parameters[i].ParameterType;
				object v = values[i];
				if (v == null) {
					if (t.IsValueType) {
						return false;
					}
				}
				else if (!t.IsInstanceOfType(v)) {
					if (!(v is IConvertible) || !(t.IsPrimitive || t == typeof(string))) {
						return false;
					}
					v = Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
				}
				result[i] = v;
			}
			converted = result;
			return true;
		}

		static T Result<T>(object value)
		{
			if (value == null) {
				return default(T);
			}
			if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject)) {
				return (T)(object)new AndroidJavaObject(value);
			}
			if (!(value is T) && value is IConvertible) {
				return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
			}
			return (T)value;
		}

		// An exception on the Java side reaches C# as an AndroidJavaException.
		static object Raise(Func<object> call)
		{
			try {
				return call();
			}
			catch (TargetInvocationException e) {
				Exception inner = e.InnerException ?? e;
				throw Fail(inner.GetType().FullName + ": " + inner.Message);
			}
		}

		static AndroidJavaException Fail(string message)
		{
			Debug.LogError("AndroidJavaException: " + message);
			return new AndroidJavaException(message);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true)
		{
		}
	}

	public class AndroidJNI
	{
		public static int AttachCurrentThread()
		{
			return 0;
		}

		public static int PushLocalFrame(int capacity)
		{
			return 0;
		}

		/// <summary>
		/// This stub ignores the argument and always gives IntPtr.Zero, unlike JNI, which pops the
		/// frame and hands back a local reference to the given object in the previous frame.
		/// </summary>
		public static IntPtr PopLocalFrame(IntPtr ptr)
		{
			return IntPtr.Zero;
		}
	}
}
