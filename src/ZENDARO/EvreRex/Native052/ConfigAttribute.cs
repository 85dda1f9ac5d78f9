/*
 * Declares an attribute that can be applied repeatedly to almost any code element. It holds three
 * flags and one string, set through Get/Set pairs; each pair reads and writes a single field.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace EvreRex.Native052;

[AttributeUsage(AttributeTargets.Assembly |
   AttributeTargets.Class |
   AttributeTargets.Struct |
   AttributeTargets.Enum |
   AttributeTargets.Method |
   AttributeTargets.Property |
   AttributeTargets.Field |
   AttributeTargets.Event |
   AttributeTargets.Interface |
   AttributeTargets.Parameter |
   AttributeTargets.Delegate,
   AllowMultiple = true,
   Inherited = false
  )]
[ComVisibleAttribute(true)]
internal sealed class ConfigAttribute : System.Attribute
{

    private bool consttruct;
    private bool lockConstruct;
    private string guidformat;
    private bool assert;

    /// <summary>
    /// A new instance has all three flags set to true and the label set to "47".
    /// </summary>
    public ConfigAttribute() : base()
    {

        this.consttruct = true;
        this.lockConstruct = true;
        this.guidformat = "47";
        this.assert = true;

    }

    public bool GetActive()
    {
        return this.consttruct;
    }

    public void SetActive(bool value)
    {
        this.consttruct = value;
    }


    /// <summary>
    /// GetVisible and SetVisible read and write lockConstruct.
    /// </summary>
    public bool GetVisible()
    {
        return this.lockConstruct;
    }

    public void SetVisible(bool value)
    {
        this.lockConstruct = value;
    }

    public string GetLabel()
    {
        return this.guidformat;
    }

    public void SetLabel(string value)
    {
        this.guidformat = value;
    }

    /// <summary>
    /// GetRequired and SetRequired read and write assert.
    /// </summary>
    public bool GetRequired()
    {
        return this.assert;
    }

    public void SetRequired(bool value)
    {
        this.assert = value;
    }
}
