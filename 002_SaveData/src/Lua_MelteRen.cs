/*
 * Exposes MelteRen's scenario and logging methods to Lua through SLua. Each wrapper takes the
 * instance from slot 1 and its arguments from the following slots, then forwards the call. reg
 * builds the MelteRen type table from these wrappers and links it to QUABERENLuaManager as the
 * parent type. A script gets the instance from GetInstance_s.
 */
using System;
using SLua;
using LuaInterface;

/// <summary>
/// The MelteRen binding: the scenario members not marked DoNotToLua, called from Lua as
/// MelteRen.GetInstance():AddScenario(action, params). Slot 1 holds the instance and the
/// arguments follow in the order of the C# parameters.
/// </summary>
public class Lua_MelteRen : LuaObject {
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int BeginScenario(IntPtr l) {
		try {
			MelteRen self=(MelteRen)checkSelf(l);
			System.Boolean a1;
			checkType(l,2,out a1);
			self.BeginScenario(a1);
			// The wrapped methods return void, so nothing is pushed and zero results are reported.
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int EndScenario(IntPtr l) {
		try {
			MelteRen self=(MelteRen)checkSelf(l);
			self.EndScenario();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int AddScenario(IntPtr l) {
		try {
			MelteRen self=(MelteRen)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			SLua.LuaTable a2;
			// Slot 3 must hold a Lua table; it reaches AddScenario as an SLua.LuaTable.
			checkType(l,3,out a2);
			self.AddScenario(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int RunScenario(IntPtr l) {
		try {
			MelteRen self=(MelteRen)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			SLua.LuaTable a2;
			checkType(l,3,out a2);
			self.RunScenario(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int PrintLog(IntPtr l) {
		try {
			MelteRen self=(MelteRen)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.PrintLog(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int PrintLogE(IntPtr l) {
		try {
			MelteRen self=(MelteRen)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.PrintLogE(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetInstance_s(IntPtr l) {
		try {
			MelteRen ret=MelteRen.GetInstance();
			pushValue(l,ret);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	static public void reg(IntPtr l) {
		getTypeTable(l,"MelteRen");
		addMember(l,BeginScenario);
		addMember(l,EndScenario);
		addMember(l,AddScenario);
		addMember(l,RunScenario);
		addMember(l,PrintLog);
		addMember(l,PrintLogE);
		addMember(l,GetInstance_s);
		// No constructor is passed, so the shown way for Lua to get a MelteRen is GetInstance_s.
		createTypeMetatable(l,null, typeof(MelteRen),typeof(QUABERENLuaManager));
	}
}
