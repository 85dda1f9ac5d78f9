/*
 * Declares an assembly-level attribute, allowed once per assembly, that stores its constructor
 * argument and a second flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace EvreRex.Native052;

[ComVisibleAttribute(true)]
[AttributeUsage(AttributeTargets.Assembly, AllowMultiple=false, Inherited=false)]
internal sealed class ToggleAttribute : System.Attribute
{
    private bool shouldIgnore;
    private bool throwIfUsed;

	public ToggleAttribute(bool supported)
		:base()
	{
        // The constructor argument is kept in shouldIgnore and read back by GetValue. throwIfUsed
        // starts as true and is exposed through GetEnabled and SetEnabled.
        this.shouldIgnore = supported;
        this.throwIfUsed = true;
	}

	public bool GetEnabled()
	{
        return this.throwIfUsed;
	}

	public void SetEnabled(bool value)
	{
        this.throwIfUsed = value;
	}

	public bool GetValue()
	{
        return this.shouldIgnore;
	}
}
