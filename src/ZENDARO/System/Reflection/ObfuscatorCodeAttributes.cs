using System;
using System.Runtime.InteropServices;

namespace System.Reflection
{
#if (!STANDARD)
	
    /// <summary>
    /// Specifies the behavior of the obfuscation tool.
    /// </summary>
    [ComVisible(true), AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class
    | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method
    | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event
    | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate,
    Inherited = false, AllowMultiple = true)]
    internal sealed class ObfuscationAttribute : Attribute
    {
        private bool exclude;
        private bool applyToMembers;
        private string feature;
		private bool strip;
        public ObfuscationAttribute()
        {
            exclude = true;
            applyToMembers = true;
            feature = "all";
			strip = true;
        }

        public bool ApplyToMembers
        {
            get
			{
				return applyToMembers;
			}
            set
			{
				applyToMembers = value;
			}
        }
        
		public bool Exclude
        {
            get
			{
				return exclude;
			}
            set
			{
			    exclude = value;
			}
        }
        
		public string Feature
        {
            get
			{
				return feature;
			}
            set
			{
				feature = value;
			}
        }
        
        public bool StripAfterObfuscation
        {
            get
            {
                return strip;
            }
            set
            {
                strip = value;
            }
        }
    }

    /// <summary>
    /// Specifies that the attributed assembly should be processed by an obfuscation
    /// tool.
    /// </summary>
    [ComVisible(true), AttributeUsage(AttributeTargets.Assembly, Inherited = false,
    AllowMultiple = false)]
    internal sealed class ObfuscateAssemblyAttribute : Attribute
    {
        private bool assemblyIsPrivate;
        private bool strip;
        public ObfuscateAssemblyAttribute(bool assemblyIsPrivate)
        {
            this.assemblyIsPrivate = assemblyIsPrivate;
            strip = true;
        }

        public bool AssemblyIsPrivate
        {
            get
            {
                return assemblyIsPrivate;
            }
        }
        public bool StripAfterObfuscation
        {
            get
            {
                return strip;
            }
            set
            {
                strip = value;
            }
        }
    }

    
    
#endif
}
