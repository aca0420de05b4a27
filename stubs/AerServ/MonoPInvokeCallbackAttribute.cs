// Stand-in for the MonoPInvokeCallback attribute the AerServ SDK ships: marks a static method handed to native code as a callback.
using System;

[AttributeUsage(AttributeTargets.Method)]
public class MonoPInvokeCallbackAttribute : Attribute
{
	public MonoPInvokeCallbackAttribute(Type type)
	{
	}
}
