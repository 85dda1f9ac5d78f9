using System;

#if LINUX
[AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
#else
[global::System.Runtime.InteropServices.ComVisible(true)]
[AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
#endif
internal sealed class AssemblyFlagAttribute : Attribute
{
	public AssemblyFlagAttribute (bool bEnabled)
	{
		m_bEnabled		= bEnabled;
		m_bOverride		= true;
	}
	
	#region Properties
	public bool IsEnabled(){	return m_bEnabled;}
	public bool Override{get{	return m_bOverride;}set{    m_bOverride	= value;}}
	#endregion
	#region Private fields
	private		bool		m_bEnabled;
	private		bool		m_bOverride;
	#endregion 
}
