/*
 * Carries a property's name with its old and new values before a change; as a CancelEventArgs
 * starting uncancelled, a handler setting Cancel stops KeyNavigationSettings from applying a new
 * HighlightedToolIndex.
 */
using System.ComponentModel;

namespace EvreRex.ToolBar
{
	public class PropertyChangingEventArgs:System.ComponentModel.CancelEventArgs
	{
		#region Constructor
		public PropertyChangingEventArgs(string sPropertyName):base(false)
		{
			this.propertyName = sPropertyName;
		}
		#endregion
		#region Public properties

		public string		PropertyName {	get{return propertyName;}	set{propertyName=value;}}
		public object		OldValue {get{return oldValue;}set{oldValue=value;}}
		public object		NewValue {get{return newValue;}set{newValue=value;}}

		#endregion
		#region Private members
		private string		propertyName;
		private object		oldValue;
		private object		newValue;
		#endregion
	}
}
