using System.Collections.Generic;


namespace ZENDARO.Gui.Common.Components.StatusInfoBar
{
    /// <summary>
    /// Interface for StatusInfo control.
    /// </summary>
    public interface IStatusInfoItem : IStatusItem
    {
        /// <summary>
        /// Gets or sets if there is border.
        /// </summary>
        bool HasBorder { get; set; }

        /// <summary>
        /// Gets or sets which direction to display.
        /// True : display in horizontal
        /// False : display in vertical.
        /// </summary>
        bool IsHorizontal { get; set; }

        /// <summary>
        /// Gets or sets the Border Type.
        /// </summary>
        BorderTypeStyle BorderType { get; set; }

        /// <summary>
        /// Gets or sets the Item Name.
        /// </summary>
        string ItemName { get; set; }

        /// <summary>
        /// Gets or sets the title and content list.
        /// </summary>
        List<StatusItemProperties> ItemList { get; set; }
    }
}
