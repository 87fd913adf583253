// Stand-in for SLua's binding marks: CustomLuaClass (a class exported to Lua) and DoNotToLua (a member left out).
using System;

namespace SLua
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
	public sealed class CustomLuaClassAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Event)]
	public sealed class DoNotToLuaAttribute : Attribute
	{
	}
}
