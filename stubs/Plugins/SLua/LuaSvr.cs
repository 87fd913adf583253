// Stand-in for SLua.LuaSvr: makes the Lua state and binds the game's Lua_* classes into it.
using System;
using System.Reflection;
using UnityEngine;

namespace SLua
{
	public class LuaSvr
	{
		public LuaState luaState;

		public LuaSvr()
		{
			luaState = new LuaState();
			GameObject go = new GameObject("LuaSvrProxy");
			go.AddComponent<LuaSvrGameObject>();
			UnityEngine.Object.DontDestroyOnLoad(go);
			bind();
		}

		// Each LuaObject subclass with a static reg(IntPtr), in the assemblies built on this one,
		// registers its functions in a global table named after its type.
		void bind()
		{
			string self = typeof(LuaObject).Assembly.GetName().Name;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				bool uses = false;
				foreach (AssemblyName n in a.GetReferencedAssemblies()) {
					uses |= n.Name == self;
				}
				if (!uses) {
					continue;
				}
				foreach (Type t in a.GetTypes()) {
					if (!t.IsSubclassOf(typeof(LuaObject))) {
						continue;
					}
					MethodInfo reg = t.GetMethod("reg", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(IntPtr) }, null);
					if (reg != null) {
						reg.Invoke(null, new object[] { luaState.L.Handle });
					}
				}
			}
		}
	}

	// The Lua server's object in the scene.
	public class LuaSvrGameObject : MonoBehaviour
	{
	}
}
