/*
 * Declares the delegate type for handlers of item request events.
 */
using System.Drawing.Imaging;

namespace EvreRex.ComboBoxInternals;

using EvreRex.ComboBox;

#region External Callbacks

internal delegate void ItemRequestEventHandler(object sender, ItemRequestEventArgs e);

#endregion
