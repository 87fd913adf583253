// Stand-in for SLua's binding marks: CustomLuaClass (a class exported to Lua) and DoNotToLua (a member left out).
using System;

namespace SLua
{
	public sealed class CustomLuaClassAttribute : Attribute
	{
	}

	public sealed class DoNotToLuaAttribute : Attribute
	{
	}
}
