using System.Drawing.Imaging;
using System.Windows.Forms;

namespace EvreRex.ComboBoxInternals;

using EvreRex.ComboBox;
using EvreRex.TransparentControls;

/// <summary>
/// Handler for the ItemChanged event of the combo box control.
/// </summary>
internal delegate void ItemChangedEventHandler(object sender, ItemChangedEventArgs aChangedArgs);
