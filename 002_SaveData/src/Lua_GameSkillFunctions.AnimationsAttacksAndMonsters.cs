public partial class Lua_GameSkillFunctions : SLua.LuaObject {
	/// <summary>
	/// Wrappers for the presentation, attack, monster and phase change entries of reg(), from
	/// PlayPrevAnim to AddPhaseChangeWithRate.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayPrevAnim(System.IntPtr l) {
		try {
			// checkSelf reads stack slot 1, which holds the receiver of a colon call such as
			// obj:PlayPrevAnim(name). The explicit cast throws InvalidCastException when that slot
			// holds an object of another type, and the catch below turns that into a Lua error.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			// Slot 1 is taken by self, so the first script argument is read from slot 2. Every
			// wrapper here follows the same rule: the k-th parameter comes from slot k+1.
			checkType(l,2,out a1);
			// Self and every argument are read before this call. If a read throws, the method is
			// never reached, so a bad call from Lua leaves no half-applied effect from this
			// wrapper.
			self.PlayPrevAnim(a1);
			// The returned int is the number of results Lua takes from the stack. Returning 0
			// means the script-side call yields no values.
			return 0;
		}
		catch(System.Exception e) {
			// Any exception from the reads or from the call ends up here. ToString includes the
			// exception type, message and stack trace, so the Lua error text shows where the C#
			// side failed. In the Lua C API, luaL_error raises the error rather than returning
			// normally.
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			// This return only gives the catch path an int result, as the C# signature requires.
			// Once the error is raised, Lua does not use this count.
			return 0;
		}
	}
	/// <summary>
	/// The attribute lets this static method be handed to native Lua code as a LuaCSFunction
	/// pointer. On ahead-of-time compiled runtimes, a method without it cannot be called back from
	/// native code.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlaySingleTargetEffect(System.IntPtr l) {
		try {
			// Every wrapper in the class repeats this pattern: fetch self, read the arguments in
			// slot order, forward them, and report failures through the shared catch shape.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			// Eight string arguments are read from slots 2 through 9. For example, a8 comes from
			// slot 9, since 8 + 1 = 9.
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
			// All eight parameters share one type, so the reads cannot catch two swapped arguments
			// in the Lua call. They arrive at the method in whatever order the script passed them.
			self.PlaySingleTargetEffect(a1,a2,a3,a4,a5,a6,a7,a8);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayEffectWithMonsterID(System.IntPtr l) {
		try {
			// The six strings for this call come from slots 2 through 7. A script must pass them
			// in exactly that order after the receiver.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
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
			// Arguments beyond slot 7 are never read, so extra trailing values in the Lua call are
			// ignored.
			self.PlayEffectWithMonsterID(a1,a2,a3,a4,a5,a6);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayRangeEffect(System.IntPtr l) {
		try {
			// The parameter types mix here: five strings, then a float at slot 7, then a string at
			// slot 8. The script must keep the number in the sixth argument position.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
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
			System.Single a6;
			// A Lua number is narrowed to a 32-bit float here. A value such as 0.1 therefore
			// reaches PlayRangeEffect as the nearest float, not the exact double the script held.
			checkType(l,7,out a6);
			System.String a7;
			checkType(l,8,out a7);
			self.PlayRangeEffect(a1,a2,a3,a4,a5,a6,a7);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayEffect(System.IntPtr l) {
		try {
			// Two strings occupy slots 2 and 3, two Int32 values occupy slots 4 and 5, and a final
			// string sits at slot 6.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			// a3 and a4 are read as 32-bit integers. The script has to supply numbers at these two
			// positions for the reads to succeed.
			checkType(l,4,out a3);
			System.Int32 a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			self.PlayEffect(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayAttackAnimation(System.IntPtr l) {
		try {
			// Three strings are read from slots 2 to 4, followed by a Boolean at slot 5.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.Boolean a4;
			// The Boolean is read from a Lua value at slot 5, the fourth argument after the
			// receiver.
			checkType(l,5,out a4);
			self.PlayAttackAnimation(a1,a2,a3,a4);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayUseItemIconAnimation(System.IntPtr l) {
		try {
			// Only one argument is read here, from slot 2. Any further values in the Lua call are
			// ignored.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.PlayUseItemIconAnimation(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayShakeMapAnimation(System.IntPtr l) {
		try {
			// All three arguments are floats from slots 2, 3 and 4, and none is a string. Each Lua
			// number is narrowed to single precision before the call.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			self.PlayShakeMapAnimation(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ShowTrap(System.IntPtr l) {
		try {
			// A string at slot 2 is paired with a Boolean at slot 3. A script call looks like
			// obj:ShowTrap(name, flag).
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			self.ShowTrap(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayTrapAnimation(System.IntPtr l) {
		try {
			// Two strings come from slots 2 and 3, and a Boolean from slot 4.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			self.PlayTrapAnimation(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int AddParticle(System.IntPtr l) {
		try {
			// Both arguments are strings, read from slots 2 and 3 in the order the script passed
			// them.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			self.AddParticle(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int RemoveParticle(System.IntPtr l) {
		try {
			// The string at slot 2 is followed by a float at slot 3.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			self.RemoveParticle(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayMoveToAnimation(System.IntPtr l) {
		try {
			// Three strings come first (slots 2 to 4), then a float at slot 5.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			self.PlayMoveToAnimation(a1,a2,a3,a4);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayMoveToCurrentPositionAnimation(System.IntPtr l) {
		try {
			// A string at slot 2 is followed by three floats at slots 3 to 5 and a final string at
			// slot 6. Moving the string from the end into the middle would break the float reads.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			self.PlayMoveToCurrentPositionAnimation(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CreatePrefabObject(System.IntPtr l) {
		try {
			// Seven arguments of mixed type are read: string, float, string, string, Boolean,
			// string, Boolean, from slots 2 through 8. Two different parameters are Booleans, at
			// slots 6 and 8.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.Boolean a5;
			checkType(l,6,out a5);
			System.String a6;
			checkType(l,7,out a6);
			System.Boolean a7;
			checkType(l,8,out a7);
			// The seven values reach CreatePrefabObject in slot order. Its result, if it has one,
			// is not pushed, because the wrapper returns 0.
			self.CreatePrefabObject(a1,a2,a3,a4,a5,a6,a7);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayMoveToEffectAnimation(System.IntPtr l) {
		try {
			// This is one of the widest reads here. Four strings sit in slots 2 to 5, four floats
			// in slots 6 to 9, then a string at slot 10, an Int32 at slot 11 and a Boolean at slot
			// 12.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.Single a5;
			checkType(l,6,out a5);
			System.Single a6;
			checkType(l,7,out a6);
			System.Single a7;
			checkType(l,8,out a7);
			System.Single a8;
			checkType(l,9,out a8);
			System.String a9;
			checkType(l,10,out a9);
			System.Int32 a10;
			// a10 is the tenth parameter, so it comes from slot 11 (10 + 1) and must be a number
			// that converts to Int32.
			checkType(l,11,out a10);
			System.Boolean a11;
			checkType(l,12,out a11);
			self.PlayMoveToEffectAnimation(a1,a2,a3,a4,a5,a6,a7,a8,a9,a10,a11);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetActiveDarknessCircle(System.IntPtr l) {
		try {
			// The single Boolean comes from slot 2.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Boolean a1;
			checkType(l,2,out a1);
			self.SetActiveDarknessCircle(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetIdleAnimation(System.IntPtr l) {
		try {
			// Two strings are read from slots 2 and 3. Because both are strings, the reads cannot
			// tell if they were swapped.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			self.SetIdleAnimation(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayRollAnimation(System.IntPtr l) {
		try {
			// Two strings, then an Int32 at slot 4 and floats at slots 5 and 6.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			System.Single a5;
			checkType(l,6,out a5);
			self.PlayRollAnimation(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CreateDarknessOverlayObject(System.IntPtr l) {
		try {
			// Two strings are read (slots 2 and 3), then a Boolean at slot 4, then four floats at
			// slots 5 to 8.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			System.Single a5;
			checkType(l,6,out a5);
			System.Single a6;
			checkType(l,7,out a6);
			System.Single a7;
			checkType(l,8,out a7);
			// All seven values are forwarded in slot order. The four trailing floats keep their
			// order from the Lua call.
			self.CreateDarknessOverlayObject(a1,a2,a3,a4,a5,a6,a7);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int RemoveDarknessOverlayObject(System.IntPtr l) {
		try {
			// This read takes one parameter fewer than the create wrapper above. The string at
			// slot 2 and Boolean at slot 3 are followed by only four floats, at slots 4 to 7.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			System.Single a5;
			checkType(l,6,out a5);
			System.Single a6;
			checkType(l,7,out a6);
			self.RemoveDarknessOverlayObject(a1,a2,a3,a4,a5,a6);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetActiveSprite(System.IntPtr l) {
		try {
			// The string from slot 2 and the Boolean from slot 3 are forwarded as they are.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			self.SetActiveSprite(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int LoadWarpEffect(System.IntPtr l) {
		try {
			// No argument is read beyond self, so the script may call this with only the receiver.
			// Anything passed after it is ignored.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			self.LoadWarpEffect();
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayCuttingScreenAnimation(System.IntPtr l) {
		try {
			// Four floats come from slots 2 to 5. This wrapper has no string or Boolean
			// parameters.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			self.PlayCuttingScreenAnimation(a1,a2,a3,a4);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int LoadCuttingScreenEffect(System.IntPtr l) {
		try {
			// Like LoadWarpEffect above, only self is read before the call.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			self.LoadCuttingScreenEffect();
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayOverlayAnimation(System.IntPtr l) {
		try {
			// Five floats come from slots 2 through 6. Each is narrowed from a Lua number to
			// single precision.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			System.Single a5;
			checkType(l,6,out a5);
			self.PlayOverlayAnimation(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayTransformAnimation(System.IntPtr l) {
		try {
			// A single string is read from slot 2.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.PlayTransformAnimation(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetActiveMonsterUI(System.IntPtr l) {
		try {
			// The string at slot 2 and the Boolean at slot 3 are forwarded in that order.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			self.SetActiveMonsterUI(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayStartTrickTripEffect(System.IntPtr l) {
		try {
			// Two floats come from slots 2 and 3.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			self.PlayStartTrickTripEffect(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayFinishTrickTripEffect(System.IntPtr l) {
		try {
			// The same two-float layout as the start wrapper above: slots 2 and 3.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			self.PlayFinishTrickTripEffect(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayRemoveFloorEffect(System.IntPtr l) {
		try {
			// No arguments are read apart from the receiver.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			self.PlayRemoveFloorEffect();
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int UpdateMoveToBossStartPosition(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			// One string is read from slot 2.
			checkType(l,2,out a1);
			self.UpdateMoveToBossStartPosition(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayMoveToBossEffect(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			// A string at slot 2 is followed by a float at slot 3.
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			self.PlayMoveToBossEffect(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetActiveGoalDoor(System.IntPtr l) {
		try {
			// The single Boolean is read from slot 2.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Boolean a1;
			checkType(l,2,out a1);
			self.SetActiveGoalDoor(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetActiveStartDoorText(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Boolean a1;
			checkType(l,2,out a1);
			self.SetActiveStartDoorText(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetActiveGoalDoorText(System.IntPtr l) {
		try {
			// The same one-Boolean layout as the two wrappers before it.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Boolean a1;
			checkType(l,2,out a1);
			self.SetActiveGoalDoorText(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayStartDoorAnimation(System.IntPtr l) {
		try {
			// One string is read from slot 2.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.PlayStartDoorAnimation(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GoalStartDoorAnimation(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.GoalStartDoorAnimation(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayEvent(System.IntPtr l) {
		try {
			// The string at slot 2 is the only argument forwarded.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.PlayEvent(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayDungeonFadeInAnimation(System.IntPtr l) {
		try {
			// Four floats come from slots 2 to 5.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			self.PlayDungeonFadeInAnimation(a1,a2,a3,a4);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayDungeonFadeOutAnimation(System.IntPtr l) {
		try {
			// The four-float layout matches the fade-in wrapper above, slots 2 through 5.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			self.PlayDungeonFadeOutAnimation(a1,a2,a3,a4);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayDungeonRasterScrollInAnimation(System.IntPtr l) {
		try {
			// A single float is read from slot 2.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			self.PlayDungeonRasterScrollInAnimation(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayDungeonRasterScrollOutAnimation(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			self.PlayDungeonRasterScrollOutAnimation(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ShowAllTreasureContents(System.IntPtr l) {
		try {
			// Only self is read. The method takes no arguments.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			self.ShowAllTreasureContents();
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int HideAllTreasureContents(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			self.HideAllTreasureContents();
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayFallAnimation(System.IntPtr l) {
		try {
			// A string at slot 2 is paired with a float at slot 3.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			self.PlayFallAnimation(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayFlash(System.IntPtr l) {
		try {
			// Only self is read before the parameterless call.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			self.PlayFlash();
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int HideAllHPBar(System.IntPtr l) {
		try {
			// One float is read from slot 2.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			self.HideAllHPBar(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayDarknessCircleAnimation(System.IntPtr l) {
		try {
			// Three floats come from slots 2, 3 and 4.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			self.PlayDarknessCircleAnimation(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetBattleIdleAnim(System.IntPtr l) {
		try {
			// One string is read from slot 2.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.SetBattleIdleAnim(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayBossExpandAnimation(System.IntPtr l) {
		try {
			// This is the first wrapper in the class that hands a value back to Lua. It reads a
			// string at slot 2 and a float at slot 3.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			var ret = self.PlayBossExpandAnimation(a1,a2);
			// pushValue uses the overload that matches the method's return type and places the
			// result on top of the stack.
			pushValue(l,ret);
			// Returning 1 tells Lua to take the single value just pushed as the call's result. A
			// script can write local r = obj:PlayBossExpandAnimation(name, t).
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayBossMonsterFadeAnimation(System.IntPtr l) {
		try {
			// Two strings are read, then an Int32 at slot 4 and floats at slots 5 and 6.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			System.Single a5;
			checkType(l,6,out a5);
			self.PlayBossMonsterFadeAnimation(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlaySkillStartAnimation(System.IntPtr l) {
		try {
			// Strings come from slots 2 and 3, a Boolean from slot 4 and another string from slot
			// 5.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			self.PlaySkillStartAnimation(a1,a2,a3,a4);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlaySpellEffect(System.IntPtr l) {
		try {
			// A string at slot 2 is followed by a float at slot 3.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			self.PlaySpellEffect(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ExeAttack(System.IntPtr l) {
		try {
			// Ten values are read, from slots 2 through 11. Five strings fill slots 2 to 6, then
			// come an Int32 at slot 7, a string at 8, a float at 9, a string at 10 and a Boolean
			// at 11.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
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
			System.Int32 a6;
			checkType(l,7,out a6);
			System.String a7;
			checkType(l,8,out a7);
			System.Single a8;
			checkType(l,9,out a8);
			System.String a9;
			checkType(l,10,out a9);
			System.Boolean a10;
			checkType(l,11,out a10);
			// Because every read finishes before this line, a mistyped tenth argument stops the
			// attack before it starts, not partway through.
			self.ExeAttack(a1,a2,a3,a4,a5,a6,a7,a8,a9,a10);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ExeLineAttack(System.IntPtr l) {
		try {
			// This wrapper reads eleven values from slots 2 to 12. After five strings come a
			// Boolean at slot 7, an Int32 at 8, a float at 9, a second Boolean at 10, a float at
			// 11 and a string at 12.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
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
			System.Boolean a6;
			checkType(l,7,out a6);
			System.Int32 a7;
			checkType(l,8,out a7);
			System.Single a8;
			checkType(l,9,out a8);
			System.Boolean a9;
			// a9 is the second Boolean, at slot 10. A script that drops the first Boolean shifts
			// every later value down one slot, so the reads no longer line up with their types.
			checkType(l,10,out a9);
			System.Single a10;
			checkType(l,11,out a10);
			System.String a11;
			checkType(l,12,out a11);
			self.ExeLineAttack(a1,a2,a3,a4,a5,a6,a7,a8,a9,a10,a11);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ExeSkipAnimationAttack(System.IntPtr l) {
		try {
			// Four strings come from slots 2 to 5, then an Int32 at slot 6, a string at 7 and a
			// float at 8.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.Int32 a5;
			checkType(l,6,out a5);
			System.String a6;
			checkType(l,7,out a6);
			System.Single a7;
			checkType(l,8,out a7);
			self.ExeSkipAnimationAttack(a1,a2,a3,a4,a5,a6,a7);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ExeSkipAnimationAttackForNearbyTarget(System.IntPtr l) {
		try {
			// This wrapper takes one more leading string than the one above. Five strings sit in
			// slots 2 to 6, and the Int32, string and float follow at 7, 8 and 9.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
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
			System.Int32 a6;
			checkType(l,7,out a6);
			System.String a7;
			checkType(l,8,out a7);
			System.Single a8;
			checkType(l,9,out a8);
			self.ExeSkipAnimationAttackForNearbyTarget(a1,a2,a3,a4,a5,a6,a7,a8);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int HealHP(System.IntPtr l) {
		try {
			// Two strings come from slots 2 and 3, an Int32 from slot 4, a float from slot 5 and a
			// string from slot 6.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			self.HealHP(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int HealHPReferenceTargetDamage(System.IntPtr l) {
		try {
			// Like HealHP but with two Int32 values, at slots 4 and 5, before the float at slot 6
			// and the string at slot 7.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			System.Int32 a4;
			checkType(l,5,out a4);
			System.Single a5;
			checkType(l,6,out a5);
			System.String a6;
			checkType(l,7,out a6);
			self.HealHPReferenceTargetDamage(a1,a2,a3,a4,a5,a6);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetHPMax(System.IntPtr l) {
		try {
			// One string is read from slot 2.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.SetHPMax(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetAttackResult(System.IntPtr l) {
		try {
			// A single string from slot 2 is the argument. The result of the call is returned to
			// the script.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.GetAttackResult(a1);
			// The value is pushed so Lua receives it as the call's one return value. This matches
			// the 1 returned next.
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetPassiveHitSkillResult(System.IntPtr l) {
		try {
			// Two strings come from slots 2 and 3.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			self.SetPassiveHitSkillResult(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetPassiveHitSkillDamageRate(System.IntPtr l) {
		try {
			// A string at slot 2 is followed by a float at slot 3.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			self.SetPassiveHitSkillDamageRate(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetPassiveHitSkillDamageAnimName(System.IntPtr l) {
		try {
			// Both arguments are strings, from slots 2 and 3.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			self.SetPassiveHitSkillDamageAnimName(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsEnabledReserveCountdownAction(System.IntPtr l) {
		try {
			// One string is read from slot 2, and the query's result goes back to Lua.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.IsEnabledReserveCountdownAction(a1);
			// The result is pushed with the pushValue overload for the method's return type. A
			// script can test it directly, as in if obj:IsEnabledReserveCountdownAction(id) then.
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetCountdownActionName(System.IntPtr l) {
		try {
			// One string is read from slot 2, and the method's result is pushed back for the
			// script.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.GetCountdownActionName(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetCountdownAction(System.IntPtr l) {
		try {
			// Two strings come from slots 2 and 3, and an Int32 from slot 4.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			self.SetCountdownAction(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ResetCountdownAction(System.IntPtr l) {
		try {
			// One string is read from slot 2.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.ResetCountdownAction(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CreateMonster(System.IntPtr l) {
		try {
			// A string is read from slot 2, two Int32 values from slots 3 and 4, and a Boolean
			// from slot 5. The call's result is returned to Lua.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			System.Boolean a4;
			checkType(l,5,out a4);
			var ret = self.CreateMonster(a1,a2,a3,a4);
			// One value is pushed and 1 is returned, so the script gets the call's result, as in
			// local m = obj:CreateMonster(...).
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CreateMonsterFromGroupID(System.IntPtr l) {
		try {
			// This has the same slot layout as CreateMonster (string, two Int32 values, Boolean),
			// and the result is passed back the same way.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			System.Boolean a4;
			checkType(l,5,out a4);
			var ret = self.CreateMonsterFromGroupID(a1,a2,a3,a4);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int RemoveMonster(System.IntPtr l) {
		try {
			// One string is read from slot 2. No result is returned to Lua.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.RemoveMonster(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ChangeMonster(System.IntPtr l) {
		try {
			// Two strings come from slots 2 and 3, and one result is pushed back.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			var ret = self.ChangeMonster(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ChangeMonsterFromGroupID(System.IntPtr l) {
		try {
			// Two strings are read (slots 2 and 3), two Booleans (slots 4 and 5) and a final
			// string (slot 6). The result is returned to the script.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			System.Boolean a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			var ret = self.ChangeMonsterFromGroupID(a1,a2,a3,a4,a5);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetActiveMonster(System.IntPtr l) {
		try {
			// A string at slot 2 is paired with a Boolean at slot 3.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			self.SetActiveMonster(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CreateMonsterAroundEmptyTile(System.IntPtr l) {
		try {
			// Seven values are read: two strings, a Boolean, two floats and two Booleans, from
			// slots 2 to 8. The script receives the call's result.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			System.Single a5;
			checkType(l,6,out a5);
			System.Boolean a6;
			checkType(l,7,out a6);
			System.Boolean a7;
			checkType(l,8,out a7);
			var ret = self.CreateMonsterAroundEmptyTile(a1,a2,a3,a4,a5,a6,a7);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CreateMonsterNearestEmptyTile(System.IntPtr l) {
		try {
			// Nine values come from slots 2 through 10: two strings, a Boolean, two floats, two
			// strings and two Booleans. Three Booleans and four strings appear, so misplaced
			// same-typed values are not detected by the reads.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			System.Single a5;
			checkType(l,6,out a5);
			System.String a6;
			checkType(l,7,out a6);
			System.String a7;
			checkType(l,8,out a7);
			System.Boolean a8;
			checkType(l,9,out a8);
			System.Boolean a9;
			checkType(l,10,out a9);
			var ret = self.CreateMonsterNearestEmptyTile(a1,a2,a3,a4,a5,a6,a7,a8,a9);
			// The result is pushed and 1 is returned, so the script gets it back as the call's
			// return value.
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int UpdateMonsterLevel(System.IntPtr l) {
		try {
			// A string at slot 2 is followed by an Int32 at slot 3.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			self.UpdateMonsterLevel(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int AddPhaseChange(System.IntPtr l) {
		try {
			// Four strings come from slots 2 through 5. Since all share one type, their order
			// rests entirely on the script.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			self.AddPhaseChange(a1,a2,a3,a4);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int AddPhaseChangeWithTurn(System.IntPtr l) {
		try {
			// The same four strings as AddPhaseChange, plus an Int32 at slot 6.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.Int32 a5;
			checkType(l,6,out a5);
			self.AddPhaseChangeWithTurn(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int AddPhaseChangeWithValue(System.IntPtr l) {
		try {
			// The four leading strings are followed by three Int32 values at slots 6, 7 and 8.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.Int32 a5;
			checkType(l,6,out a5);
			System.Int32 a6;
			checkType(l,7,out a6);
			System.Int32 a7;
			checkType(l,8,out a7);
			self.AddPhaseChangeWithValue(a1,a2,a3,a4,a5,a6,a7);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int AddCustomPhaseChange(System.IntPtr l) {
		try {
			// Ten values are read: four strings (slots 2 to 5), four Int32 values (6 to 9), a
			// Boolean at 10 and an Int32 at 11.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.Int32 a5;
			checkType(l,6,out a5);
			System.Int32 a6;
			checkType(l,7,out a6);
			System.Int32 a7;
			checkType(l,8,out a7);
			System.Int32 a8;
			checkType(l,9,out a8);
			System.Boolean a9;
			checkType(l,10,out a9);
			System.Int32 a10;
			checkType(l,11,out a10);
			self.AddCustomPhaseChange(a1,a2,a3,a4,a5,a6,a7,a8,a9,a10);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int AddCustomPhaseChangeWithOriginalEffect(System.IntPtr l) {
		try {
			// This is the widest read in the class, with twelve parameters from slots 2 through
			// 13. It has the same first ten as AddCustomPhaseChange, plus two trailing strings at
			// slots 12 and 13.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.Int32 a5;
			checkType(l,6,out a5);
			System.Int32 a6;
			checkType(l,7,out a6);
			System.Int32 a7;
			checkType(l,8,out a7);
			System.Int32 a8;
			checkType(l,9,out a8);
			System.Boolean a9;
			checkType(l,10,out a9);
			System.Int32 a10;
			checkType(l,11,out a10);
			System.String a11;
			checkType(l,12,out a11);
			System.String a12;
			checkType(l,13,out a12);
			// All twelve values must be read without error before this call. A wrong type at slot
			// 13 still prevents the phase change from being added.
			self.AddCustomPhaseChangeWithOriginalEffect(a1,a2,a3,a4,a5,a6,a7,a8,a9,a10,a11,a12);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int AddPhaseChangeWithRate(System.IntPtr l) {
		try {
			// Unlike the other phase change wrappers, this one starts with an Int32 at slot 2,
			// followed by four strings at slots 3 to 6. A script that passes the number last will
			// fail at the first read.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			// The five values are forwarded in slot order. Nothing is pushed, so the Lua call
			// returns no values.
			self.AddPhaseChangeWithRate(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
}
