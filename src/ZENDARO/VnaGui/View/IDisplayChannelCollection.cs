/*
 * Declares the channel list with an active channel chosen by ChannelEnum, a layout, a channel
 * count setting, a colour scheme mode and a reset to defaults.
 */
using static ZENDARO.Core.MTEnum;
using System.Collections.Generic;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// An interface for managing a list of display channels.
    /// </summary>
    public interface IDisplayChannelCollection
    {
        /// <summary>
        /// ActiveChannel is get-only, so the active channel is changed through this number.
        /// </summary>
        ChannelEnum ActiveChannelNumber { get; set; }

        IDisplayChannel ActiveChannel { get; }

        Enums.WindowLayoutEnum ChannelLayout { get; set; }

        /// <summary>
        /// This count is settable and separate from Count, and nothing here keeps the two equal.
        /// </summary>
        int NumOfDisplayChannels { get; set; }

        /// <summary>
        /// IEnumerable is not declared, so foreach still works through this method, but LINQ does
        /// not apply to the collection itself.
        /// </summary>
        IEnumerator<IDisplayChannel> GetEnumerator();

        int Count { get; }

        void Add(IDisplayChannel channel);

        /// <summary>
        /// Indexed by int position, while the active channel is chosen by ChannelEnum.
        /// </summary>
        IDisplayChannel this[int index] { get; set; }

        GuiEnum.ColorScheme ColorSchemeMode { get; set; }

        void ResetDefaultState();
    }
}
