/*
 * Keyboard function modes, plus five keyboard layouts: upper alpha, lower alpha, numeric and two
 * quick matrices.
 */
namespace ZENDARO.Gui.Common.Components.KeyboardControl
{
    public enum KeyBoardFunction
    { 
        Standard = 0,
        Numeric,
    }

    public enum KeyBoardTypeEnum
    { 
        AlphaUpper = 0,
        AlphaLower,
        Numeric,
        QuickMatrix1,
        QuickMatrix2,
    }
}
