using EvreRex.Common.TextRenderer;

namespace EvreRex.TransparentControls
{
    /// <summary>
    /// The names the GUI's designer files give the text wrapping modes of TLabel.WrapperMode and
    /// TButtonBase.WrapperMode. They are EvreRex.Common's TextWrappingModes under those names, so
    /// each name means the same mode as the member it stands for.
    /// </summary>
    public static class WrapperMode
    {
        /// <summary>Wraps into as many lines as the text needs.</summary>
        public const TextWrappingModes AutoWrapping = TextWrappingModes.Auto;

        /// <summary>Wraps at word boundaries: the Auto wrapping.</summary>
        public const TextWrappingModes WordWarp = TextWrappingModes.Auto;

        /// <summary>Keeps the lines that fit the control's fixed height; a cut text ends in "...".</summary>
        public const TextWrappingModes FixedHeight = TextWrappingModes.Shorten;

        /// <summary>Draws the text's own lines unwrapped across the whole width.</summary>
        public const TextWrappingModes Stretch = TextWrappingModes.NoWrap;
    }
}
