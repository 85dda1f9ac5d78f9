/*
 * Scale settings for a trace: divisions, reference position and value, and scale per division.
 */
namespace GuiFramework.Interfaces
{
    public interface IScaling
    {
        int DataPoint { get; set; }
        int NumberOfDivison { get; set; }
        int ReferencePosition { get; set; }
        float ReferenceValue { get; set; }
        float ScalePerDivision { get; set; }
    }
}
