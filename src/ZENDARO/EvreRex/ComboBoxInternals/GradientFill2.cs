/*
 * Wraps a native gradient fill object built from a hatch style and two colors. The constructor
 * creates it and hands the resulting native handle to the base class for disposal. The private
 * getters query it through the base's Vessel handle and turn the ARGB integers they get back into
 * Color values.
 */
using System.Drawing;

using System.Security;
using ColorMode = System.Drawing.Drawing2D.HatchStyle;
using NativeResult = EvreRex.TextViewer.NativeStatus;
using NativeHandle = EvreRex.MonthCalendarInternals.NativeHandle;

namespace EvreRex.ComboBoxInternals;

internal sealed class GradientFill2 : ObjectBase {
    public GradientFill2(ColorMode model, Color color, Color dotColor) {
        NativeHandle result;
        this.HandleValue = NativeColorApi.CreateGradientFill(model, color.ToArgb(), dotColor.ToArgb(), out result);

        base.AttachDispose(result);
    }

    private NativeResult GetDrawHilight(out Color extraColor) {
        int color;
        var value = this.ReportUnitValue(NativeColorApi.GetGradientFillHilight((NativeHandle)this.Vessel, out color));

        extraColor = Color.FromArgb(color);

        return value;
    }
    private NativeResult GetDrawNormal(out Color extraColor) {
        int color;
        var value = this.ReportUnitValue(NativeColorApi.GetGradientFillNormal((NativeHandle)this.Vessel, out color));

        extraColor = Color.FromArgb(color);

        return value;
    }

    private ColorMode GetModel() {
        ColorMode model;
        // The status returned by ReportUnitValue is discarded here, so only the mode reaches the
        // caller.
        this.ReportUnitValue(NativeColorApi.GetGradientFillMode((NativeHandle)this.Vessel, out model));

        return model;
    }
}
