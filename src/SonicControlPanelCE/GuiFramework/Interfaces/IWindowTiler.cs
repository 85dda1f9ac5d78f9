/*
 * Window layouts and the contract for a tiler that holds indexed child controls and arranges them
 * into a chosen layout.
 */
using System.Windows.Forms;


namespace GuiFramework.Interfaces
{
    delegate void RePositionWindowDelegate(RowColClass rowCol, int cx, int xOffset, int cy, int yOffset, ref int index);
    /// <summary>
    /// R1C1 equals Min and Max equals R4C4, so None lies past Max. ReportClick parses button text
    /// into these names, so the names must match exactly.
    /// </summary>
    public enum WindowLayoutEnum {Min, R1C1 = WindowLayoutEnum.Min , R1C2, R2C1, R1C3, R3C1, R2C2C1, R2C1C2, C2R2R1, C2R1R2, 
                                          R1C4, R4C1, R2C2, R2C3, R3C2, R2C4, R4C2, R3C3, R5C2, R2C5, R4C3, R3C4, R4C4, Max = R4C4, None }    
    internal interface IWindowTiler
    {
        WindowTiler.WindowFormater Formater { get; set; }

        void AddWindows<T>(int i, T item)    where T : Control, new();

        int NumberOfWindow { get; }

        void Tile(WindowLayoutEnum layOut);
    }
}
