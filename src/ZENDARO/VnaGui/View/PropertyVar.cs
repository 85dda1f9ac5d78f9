using System;

namespace ZENDARO.VnaGui.View
{
	//
	// PropertyVar is used to represent the changed property of a single source on UI
	//
	public class PropertyVar : System.EventArgs
	{
		public string PropValue;

		public PropertyVar(string theValue)
		{
			PropValue = theValue;
		}
	}
}
