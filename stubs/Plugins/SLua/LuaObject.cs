// Stand-in for SLua.LuaObject: the marshalling helpers (check*/push*) and the type registration the game's Lua_* bindings call.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using KeraLua;
using LuaInterface;

namespace SLua
{
	public class LuaObject
	{
		const string ObjectMeta = "SLua.object";

		// C# objects handed to Lua: a userdata holds the id; its __gc drops the entry.
		static readonly Dictionary<int, object> s_objects = new Dictionary<int, object>();
		static int s_nextId;
		// Delegates given to native code must stay alive.
		static readonly List<KeraLua.LuaFunction> s_functions = new List<KeraLua.LuaFunction>();
		static readonly KeraLua.LuaFunction s_gc = gc;
		static readonly KeraLua.LuaFunction s_eq = eq;
		static readonly KeraLua.LuaFunction s_tostring = tostring;

		// Opens a global table for the type name and leaves it on the stack for addMember.
		public static void getTypeTable(IntPtr l, string t)
		{
			Lua L = Lua.FromIntPtr(l);
			L.NewTable();
			L.PushCopy(-1);
			L.SetGlobal(t);
		}

		// Adds the binding to the table on the stack under its method name; a "_s" suffix marks a
		// static binding (no self slot) and is left out of the name.
		public static void addMember(IntPtr l, Delegate func)
		{
			Lua L = Lua.FromIntPtr(l);
			Func<IntPtr, int> f = (Func<IntPtr, int>)Delegate.CreateDelegate(typeof(Func<IntPtr, int>), func.Target, func.Method);
			string name = func.Method.Name;
			if (name.EndsWith("_s")) {
				name = name.Substring(0, name.Length - 2);
			}
			KeraLua.LuaFunction trampoline = delegate(IntPtr p) { return invoke(f, p); };
			s_functions.Add(trampoline);
			L.PushCFunction(trampoline);
			LuaState.get(l).wrap(L);
			L.SetField(-2, name);
		}

		// Ends the type: objects of type self get a metatable whose __index is the type table.
		// The parent (MonoBehaviour) has no binding, so there is nothing to chain to.
		public static void createTypeMetatable(IntPtr l, Delegate con, Type self, Type parent)
		{
			Lua L = Lua.FromIntPtr(l);
			L.NewMetaTable(metaName(self));
			setupMetatable(L);
			L.PushCopy(-2);
			L.SetField(-2, "__index");
			L.Pop(2);
		}

		public static object checkSelf(IntPtr l)
		{
			Lua L = Lua.FromIntPtr(l);
			object o = toObject(L, 1);
			if (o == null) {
				throw new Exception("arg 1 expect self, but get " + L.TypeName(1));
			}
			return o;
		}

		public static bool checkType(IntPtr l, int p, out int v)
		{
			Lua L = Lua.FromIntPtr(l);
			if (!L.IsNumber(p)) {
				throw argError(L, p, "int");
			}
			v = (int)L.ToNumber(p);
			return true;
		}

		public static bool checkType(IntPtr l, int p, out float v)
		{
			Lua L = Lua.FromIntPtr(l);
			if (!L.IsNumber(p)) {
				throw argError(L, p, "float");
			}
			v = (float)L.ToNumber(p);
			return true;
		}

		public static bool checkType(IntPtr l, int p, out string v)
		{
			Lua L = Lua.FromIntPtr(l);
			if (L.IsNoneOrNil(p)) {
				v = null;
			}
			else if (L.IsStringOrNumber(p)) {
				v = L.ToString(p, false);
			}
			else {
				throw argError(L, p, "string");
			}
			return true;
		}

		public static bool checkType(IntPtr l, int p, out bool v)
		{
			Lua L = Lua.FromIntPtr(l);
			if (!L.IsNoneOrNil(p) && !L.IsBoolean(p)) {
				throw argError(L, p, "bool");
			}
			v = L.ToBoolean(p);
			return true;
		}

		public static bool checkType(IntPtr l, int p, out LuaTable v)
		{
			Lua L = Lua.FromIntPtr(l);
			if (L.IsNoneOrNil(p)) {
				v = null;
			}
			else if (L.IsTable(p)) {
				v = new LuaTable(LuaState.get(l), L, p);
			}
			else {
				throw argError(L, p, "table");
			}
			return true;
		}

		public static void pushValue(IntPtr l, bool v)
		{
			Lua.FromIntPtr(l).PushBoolean(v);
		}

		public static void pushValue(IntPtr l, string v)
		{
			pushVar(Lua.FromIntPtr(l), v);
		}

		public static void pushValue(IntPtr l, int v)
		{
			Lua.FromIntPtr(l).PushInteger(v);
		}

		public static void pushValue(IntPtr l, float v)
		{
			pushVar(Lua.FromIntPtr(l), v);
		}

		public static void pushValue(IntPtr l, UnityEngine.Object v)
		{
			pushVar(Lua.FromIntPtr(l), v);
		}

		// Any other C# object (e.g. MelteRen, not a UnityEngine.Object) as userdata of its type.
		public static void pushValue(IntPtr l, object v)
		{
			pushVar(Lua.FromIntPtr(l), v);
		}

		// C# value -> Lua value. Whole numbers go in as Lua integers, so they print without ".0" as
		// scripts written for SLua's Lua expect.
		internal static void pushVar(Lua L, object o)
		{
			if (o == null || (o is UnityEngine.Object && (UnityEngine.Object)o == null)) {
				L.PushNil();
			}
			else if (o is bool) {
				L.PushBoolean((bool)o);
			}
			else if (o is string) {
				L.PushString((string)o);
			}
			else if (o is LuaVar) {
				((LuaVar)o).push(L);
			}
			else if (o is float || o is double || o is decimal) {
				double d = Convert.ToDouble(o);
				if (d == Math.Floor(d) && Math.Abs(d) < 9.0e15) {
					L.PushInteger((long)d);
				}
				else {
					L.PushNumber(d);
				}
			}
			else if (o is IConvertible && Type.GetTypeCode(o.GetType()) >= TypeCode.SByte && Type.GetTypeCode(o.GetType()) <= TypeCode.UInt64) {
				L.PushInteger(Convert.ToInt64(o));
			}
			else {
				pushObject(L, o);
			}
		}

		// Lua value -> C# value: nil null, boolean bool, number double, string, table LuaTable,
		// function LuaFunction, a pushed C# object itself.
		internal static object checkVar(LuaState state, Lua L, int idx)
		{
			switch (L.Type(idx)) {
			case LuaType.Boolean:
				return L.ToBoolean(idx);
			case LuaType.Number:
				return L.ToNumber(idx);
			case LuaType.String:
				return L.ToString(idx, false);
			case LuaType.Table:
				return new LuaTable(state, L, idx);
			case LuaType.Function:
				return new LuaFunction(state, L, idx);
			case LuaType.UserData:
				return toObject(L, idx);
			default:
				return null;
			}
		}

		internal static void createObjectMetatable(Lua L)
		{
			L.NewMetaTable(ObjectMeta);
			setupMetatable(L);
			L.Pop(1);
		}

		static string metaName(Type t)
		{
			return "SLua." + t.FullName;
		}

		static void setupMetatable(Lua L)
		{
			L.PushCFunction(s_gc);
			L.SetField(-2, "__gc");
			L.PushCFunction(s_eq);
			L.SetField(-2, "__eq");
			L.PushCFunction(s_tostring);
			L.SetField(-2, "__tostring");
			L.PushBoolean(true);
			L.SetField(-2, "__slua");
		}

		static void pushObject(Lua L, object o)
		{
			int id = ++s_nextId;
			s_objects[id] = o;
			Marshal.WriteInt32(L.NewUserData(4), id);
			Type t = o.GetType();
			while (t != null && L.GetMetaTable(metaName(t)) != LuaType.Table) {
				L.Pop(1);
				t = t.BaseType;
			}
			if (t == null) {
				L.GetMetaTable(ObjectMeta);
			}
			L.SetMetaTable(-2);
		}

		static object toObject(Lua L, int idx)
		{
			if (L.Type(idx) != LuaType.UserData || L.GetMetaField(idx, "__slua") == LuaType.Nil) {
				return null;
			}
			L.Pop(1);
			object o;
			s_objects.TryGetValue(Marshal.ReadInt32(L.ToUserData(idx)), out o);
			return o;
		}

		static Exception argError(Lua L, int p, string expected)
		{
			return new Exception("arg " + p + " expect " + expected + ", but get " + L.TypeName(p));
		}

		// Runs a binding. An error it reports through LuaDLL.luaL_error (or an exception that gets
		// out) comes back as MARK and the message; the Lua wrapper then raises it, so no Lua error
		// jumps across managed frames.
		static int invoke(Func<IntPtr, int> f, IntPtr l)
		{
			string outer = LuaDLL.s_pendingError;
			LuaDLL.s_pendingError = null;
			int n;
			try {
				n = f(l);
			}
			catch (Exception e) {
				LuaDLL.s_pendingError = e.ToString();
				n = 0;
			}
			string error = LuaDLL.s_pendingError;
			LuaDLL.s_pendingError = outer;
			if (error == null) {
				return n;
			}
			Lua L = Lua.FromIntPtr(l);
			LuaState.get(l).pushMark(L);
			L.PushString(error);
			return 2;
		}

		static int gc(IntPtr l)
		{
			Lua L = Lua.FromIntPtr(l);
			s_objects.Remove(Marshal.ReadInt32(L.ToUserData(1)));
			return 0;
		}

		static int eq(IntPtr l)
		{
			Lua L = Lua.FromIntPtr(l);
			object a = toObject(L, 1);
			L.PushBoolean(a != null && ReferenceEquals(a, toObject(L, 2)));
			return 1;
		}

		static int tostring(IntPtr l)
		{
			Lua L = Lua.FromIntPtr(l);
			object o = toObject(L, 1);
			L.PushString(o == null ? "null" : o.ToString());
			return 1;
		}
	}
}
