/*
 * Contracts for a scroll host that takes pixel offsets, reports touch gestures and gives its
 * viewport size.
 */
using System.Drawing;
using System.Windows.Forms;

interface IScrollHost {
    void SetOffsetX(int value);
    void SetOffsetY(int value);
    void OnGesture(ScrollEvent type);
    void ResetGesture();
    SizeF GetViewportSize();
}

internal enum ScrollEvent {
    FingerLift,
    FingerFlick,
    FlickFinished
}
