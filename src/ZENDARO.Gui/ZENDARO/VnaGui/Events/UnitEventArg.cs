/*
 * Event argument carrying a unit string, set by the constructor and readable or replaceable
 * through UnitString.
 */
using System;

namespace ZENDARO.VnaGui.Events
{
	internal class UnitEventArg : EventArgs
	{
		public string unitString;

		public string UnitString
		{
			get { return this.unitString; }
			set { this.unitString = value; }
		}

		public UnitEventArg(string unit)
		{
			this.UnitString = unit;
		}
	}
}
