using System;
using System.Linq;




namespace ZENDARO.CommonGui.SharedComponents
{
	/// <summary>
	/// Static class for allowing extension methods to determine type and attribute relationships
	/// </summary>
    public static class AttributeExtensions
    {
		/// <summary>
		/// Static method to return true if the given object is attributed by the given generic object
		/// </summary>
		/// <typeparam name="T">Object Type that attributes</typeparam>
		/// <param name="obj">Item to check for attribution</param>
		/// <returns></returns>
        public static bool IsAttributedAs<T>(this Object obj)
        {
            // True only when exactly one attribute of type T is declared on the runtime type. Two
            // or more give false, inherited ones are not searched, and a null obj throws.
            if (obj.GetType().GetCustomAttributes(false).Where(x => x is T).ToList().Count == 1)
            {
                return true;
            }
            

            return false;
        }

    }
}
