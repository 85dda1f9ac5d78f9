/*
 * Graph scale state: reference line and value, resolution, division count, and top and bottom
 * bounds, each with its own change event. It also offers autoscale from final data, full scale and
 * reset.
 */
using ZENDARO.VnaApp.Datas;

namespace ZENDARO.VnaApp.Scalings
{
    using System;

    public interface IScaling
    {
        bool IsSiteMasterScale { get; }

        IScaleValidator ScaleValidator { get; set; }

        int ReferenceLine { get; set; }

        float ReferenceValue { get; set; }

        float Resolution { get; set; }

        int NumOfDivision { get; set; }

        float TopValue { get; set; }

        float BottomValue { get; set; }

        float MaxValue { get; }

        float MinValue { get; }

        bool IsTopGreaterThanBottom { get; }

        void Autoscale(IFinalData finalData);

        void Fullscale();

        void Resetscale();

        /// <summary>
        /// Three overloads, for float, double and decimal. Top and bottom are passed by ref, so
        /// they serve as both input and output.
        /// </summary>
        void CalculateTopBottom(ref float top, ref float bottom);

        void CalculateTopBottom(ref double top, ref double bottom);

        void CalculateTopBottom(ref decimal top, ref decimal bottom);
    
// Event
    
    event EventHandler ReferenceLineEvent;

    event EventHandler ReferenceValueEvent;

    event EventHandler ResolutionEvent;

    event EventHandler NumOfDivisionEvent;

    event EventHandler TopValueEvent;

    event EventHandler BottomValueEvent;
    }
}
