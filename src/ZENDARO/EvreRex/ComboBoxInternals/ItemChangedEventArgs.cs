using System;

namespace EvreRex.ComboBoxInternals;

using EvreRex.ComboBox;

/// <summary>
/// Tells the listeners of a row style or cell what kind of change happened.
/// </summary>
internal sealed class ItemChangedEventArgs : EventArgs
{
	private ItemChangeType changeType;

	public ItemChangedEventArgs(ItemChangeType changeType)
	{
		this.changeType = changeType;
	}

	public ItemChangeType ChangeType
	{
		get { return changeType; }
	}
}
