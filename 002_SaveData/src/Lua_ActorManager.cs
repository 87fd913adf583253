/*
 * Exposes ActorManager to Lua through SLua. Each static wrapper reads the instance from slot 1
 * with checkSelf and the arguments from the following slots with checkType. It then calls the C#
 * method and returns how many values it pushed back. reg builds the ActorManager type table, adds
 * every wrapper and links the metatable to MonoBehaviour. Each wrapper catches any exception and
 * turns it into a Lua error with luaL_error, so it does not escape into native code.
 */
using System;
using SLua;
using LuaInterface;

/// <summary>
/// The ActorManager binding: the members not marked DoNotToLua, called from Lua as
/// ActorManager.GetInstance():AddActor(name, fname, depth). Slot 1 holds the instance and the
/// arguments follow in the order of the C# parameters; an omitted default argument reads as nil.
/// </summary>
public class Lua_ActorManager : LuaObject {
	/// <summary>
	/// Reads three strings from slots 2 to 4 and returns 1, because only the Actor from AddActor is
	/// pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int AddActor(IntPtr l) {
		try {
			// checkSelf runs before any argument is read. If slot 1 does not hold an ActorManager,
			// the cast throws and the catch below reports it.
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			Actor ret=self.AddActor(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(Exception e) {
			// The exception's ToString, including its stack trace, becomes the Lua error message.
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Two strings, from slots 2 and 3. Nothing is pushed, so Lua gets no values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetItemImage(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			self.SetItemImage(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The values arrive as strings in slots 2 to 4 and go to ActorManager without any conversion
	/// or numeric check in the wrapper.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetPosition(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			self.SetPosition(a1,a2,a3);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Same three-string layout as SetPosition, reading slots 2 to 4 and returning no values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetScale(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			self.SetScale(a1,a2,a3);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Only two strings, from slots 2 and 3, unlike SetPosition and SetScale.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetRotation(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			self.SetRotation(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The only wrapper here that reads a non-string: slot 3 is checked as a Boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetActorActive(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			self.SetActorActive(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Pushes the string that GetPositionX returns, so Lua gets text rather than a number and may
	/// need tonumber to compare it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetPositionX(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String ret=self.GetPositionX(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The y counterpart of GetPositionX: one string argument in, one string result out.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetPositionY(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String ret=self.GetPositionY(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Seven strings from slots 2 to 8, passed to MoveTo in the same order.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int MoveTo(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			System.String a6;
			checkType(l,7,out a6);
			System.String a7;
			checkType(l,8,out a7);
			self.MoveTo(a1,a2,a3,a4,a5,a6,a7);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The widest call in this binding: eight strings from slots 2 to 9.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int JumpTo(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			System.String a6;
			checkType(l,7,out a6);
			System.String a7;
			checkType(l,8,out a7);
			System.String a8;
			checkType(l,9,out a8);
			self.JumpTo(a1,a2,a3,a4,a5,a6,a7,a8);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Same seven-slot layout as MoveTo.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ScaleTo(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			System.String a6;
			checkType(l,7,out a6);
			System.String a7;
			checkType(l,8,out a7);
			self.ScaleTo(a1,a2,a3,a4,a5,a6,a7);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Five strings, from slots 2 to 6.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int RotateTo(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			self.RotateTo(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Four strings, from slots 2 to 5. FadeOut below uses the same layout.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int FadeIn(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			self.FadeIn(a1,a2,a3,a4);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int FadeOut(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			self.FadeOut(a1,a2,a3,a4);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Three strings, from slots 2 to 4, with nothing returned to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int PlayAnimation(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			self.PlayAnimation(a1,a2,a3);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Two strings, from slots 2 and 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetAnimationSpeed(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			self.SetAnimationSpeed(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string in slot 2. ResumeAnimation below has the same shape.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int PauseAnimation(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.PauseAnimation(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ResumeAnimation(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.ResumeAnimation(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Two strings, from slots 2 and 3, with no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetDepth(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			self.SetDepth(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string in slot 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int AutoRelease(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.AutoRelease(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads nothing beyond the instance in slot 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int DestroyAutoReleaseObj(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			self.DestroyAutoReleaseObj();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string in slot 2, with no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int DestroyActor(IntPtr l) {
		try {
			ActorManager self=(ActorManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.DestroyActor(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// There is no checkSelf here, so no instance is needed in slot 1. The ActorManager returned by
	/// GetInstance is pushed as the single result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetInstance_s(IntPtr l) {
		try {
			ActorManager ret=ActorManager.GetInstance();
			pushValue(l,ret);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	static public void reg(IntPtr l) {
		// A wrapper is callable from Lua only if it is added here, between getTypeTable and
		// createTypeMetatable.
		getTypeTable(l,"ActorManager");
		addMember(l,AddActor);
		addMember(l,SetItemImage);
		addMember(l,SetPosition);
		addMember(l,SetScale);
		addMember(l,SetRotation);
		addMember(l,SetActorActive);
		addMember(l,GetPositionX);
		addMember(l,GetPositionY);
		addMember(l,MoveTo);
		addMember(l,JumpTo);
		addMember(l,ScaleTo);
		addMember(l,RotateTo);
		addMember(l,FadeIn);
		addMember(l,FadeOut);
		addMember(l,PlayAnimation);
		addMember(l,SetAnimationSpeed);
		addMember(l,PauseAnimation);
		addMember(l,ResumeAnimation);
		addMember(l,SetDepth);
		addMember(l,AutoRelease);
		addMember(l,DestroyAutoReleaseObj);
		addMember(l,DestroyActor);
		addMember(l,GetInstance_s);
		// Registers MonoBehaviour as the parent type of this binding.
		createTypeMetatable(l,null, typeof(ActorManager),typeof(UnityEngine.MonoBehaviour));
	}
}
