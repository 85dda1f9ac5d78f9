/*
 * Event arguments carrying one string, set by the constructor and still publicly writable
 * afterwards.
 */
using System;

namespace ZENDARO.Core.View
{
	/// <summary>
	/// PropertyVar class.
	/// </summary>
    public class PropertyVar : EventArgs
    {
        public string PropValue;

        public PropertyVar(string theValue)
        {
            this.PropValue = theValue;
        }
    }
}
