using System.Drawing;

namespace ZENDARO.Gui.Common.Components.StatusInfoBar
{
    /// <summary>
    /// Adds title and content text, each with its own font, on top of the key binding, colours and
    /// click event from IStatusItem.
    /// </summary>
    public interface IStatusInfoBarItem : IStatusItem
    {
        /// <summary>
        /// Set and Get Title of the Status Info Bar Item.
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Set and Get Content of the Status Info Bar Item.
        /// </summary>
        string Content { get; set; }

        /// <summary>
        /// Set and Get Font of Title of the Status Info Bar Item.
        /// </summary>
        Font FontTitle { get; set; } 
        
        /// <summary>
        /// Set and Get Font of Content of the Status Info Bar Item.
        /// </summary>
        Font FontItem { get; set; }

        /// <summary>
        /// Set and get Color of Text.
        /// </summary>
        Color FontColor { get; set; }
    }
}
