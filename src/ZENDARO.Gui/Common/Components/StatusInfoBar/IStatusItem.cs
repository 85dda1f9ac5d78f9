using System.Drawing;
using ZENDARO.Gui.Common.Menus;

namespace ZENDARO.Gui.Common.Components.StatusInfoBar
{
    /// <summary>
    /// Interface for Status Item
    /// </summary>
    public interface IStatusItem
    {
        /// <summary>
        /// Set and Get of MenuKeyName
        /// </summary>
        string MenuKeyName { get; set; }

        /// <summary>
        /// Set and Get of KeyId from MenuKeysCode to bind this control and the hard key.
        /// </summary>
        int HardKeyId { get; set; }

        /// <summary>
        /// Get the KeyId from which row and column the key at.
        /// </summary>
        int KeyId { get; }

        /// <summary>
        /// Set and Get the Back Color of the Status Item.
        /// </summary>
        Color BackColor { get; set; }

        /// <summary>
        /// Set and Get the Border Color of the Status Item.
        /// </summary>
        Color BorderColor { get; set; }

        /// <summary>
        /// ItemClicked Event.
        /// </summary>
        event System.EventHandler<StatusBarInfoItemEventArg> ItemClickedEvent;
    }
}
