// Stands in for PostSharp.Reflection of the PostSharp runtime: LocationInfo (the property an
// interception stands on) and Visibility.
using System;
using System.Reflection;

namespace PostSharp.Reflection
{
    /// <summary>
    /// The intercepted location: a property.
    /// </summary>
    public sealed class LocationInfo
    {
        public LocationInfo(PropertyInfo property)
        {
            PropertyInfo = property;
        }

        public PropertyInfo PropertyInfo { get; private set; }

        public string Name
        {
            get { return PropertyInfo.Name; }
        }
    }

    public enum Visibility
    {
        Public,
        Family,
        Assembly,
        Private,
    }
}
