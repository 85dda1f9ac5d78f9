/*
 * Defines an attribute that carries four settings, each with its own get and set methods: enabled,
 * visible, a text value and a default flag. It can be applied several times to most kinds of code
 * element, and derived members do not inherit it. The constructor sets both flags and the default
 * flag to true.
 */
using System;
using System.Runtime.InteropServices;

[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class |
    AttributeTargets.Parameter | AttributeTargets.Delegate |
    AttributeTargets.Enum | AttributeTargets.Event |
    AttributeTargets.Field | AttributeTargets.Interface |
    AttributeTargets.Method | AttributeTargets.Property |
    AttributeTargets.Struct,
    AllowMultiple = true, Inherited = false)]
[ComVisible(true)]
internal sealed class ItemFlagAttribute : Attribute
{
    bool _val;
    bool _typeVisible;
    String _value;
    bool _isOverride;

    public ItemFlagAttribute()
    {
        _val = true;
        _typeVisible = true;
        // The default text is the four-letter string "null", not a null reference, so a null check
        // will not treat it as unset.
        _value = "null";
        _isOverride = true;
    }

    public bool GetEnabled()
    {
        return _val;
    }

    public void SetEnabled(bool value)
    {
        _val = value;
    }

    public bool GetVisible()
    {
        return _typeVisible;
    }

    public void SetVisible(bool value)
    {
        _typeVisible = value;
    }

    public String GetText()
    {
        return _value;
    }

    public void SetText(String value)
    {
        _value = value;
    }

    public bool GetDefaultFlag()
    {
        return _isOverride;
    }

    public void SetDefaultFlag(bool value)
    {
        _isOverride = value;
    }
}
