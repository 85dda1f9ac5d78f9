using System;
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
	/// <summary>
	/// Common method extenion class for All Window Standard Containers.
	/// </summary>
    public static class WindowContainerExtensions
    {
        public static void AddItem<T>(this T item,Action<T> action)
           where T : new()
        {
            
        }

		/// <summary>
		/// Gets the parent control of the specified type
		/// </summary>
		/// <param name="childControl"></param>
		/// <param name="parentType"></param>
		/// <returns></returns>
        public static Control GetParentOfType(this Control childControl, Type parentType)
        {
            Control returnControl;

            returnControl = childControl.Parent;

            // The search starts at the parent, so childControl itself never matches. Types must be
            // equal, so subclasses of parentType are passed over.
            while (returnControl != null && returnControl.GetType() != parentType  )
            {
                returnControl = returnControl.Parent;
                
            }
            if (returnControl != null && returnControl.GetType() == parentType )
            {
                return  (returnControl);
            }

            // This never returns null. Callers must handle the exception when no ancestor of that
            // type exists.
            throw new Exception("No control of expected type was found");
    
        }


    }
}
