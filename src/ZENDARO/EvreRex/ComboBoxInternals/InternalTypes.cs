/*
 * Declares internal contracts for supplying region bitmaps, dispatching row item requests and
 * receiving finger gestures, plus the gesture kinds passed to RaiseGesture.
 */
using System.Drawing;

namespace EvreRex.ComboBoxInternals;

internal interface IRegionBitmapSource
{
	Bitmap GetRegionBitmap(RectangleF bounds);
}

internal interface ItemRequestOwner
{
	/// <summary>
	/// Every implementation must assign emptyItem before returning, whatever force is.
	/// </summary>
	void Dispatch(out EmptyRowItem emptyItem, int index, RowItem item, bool force);
}

internal interface IFingerGestureListener
{
	void SetPanThreshold(int threshold);

	void SetFlickThreshold(int threshold);

	void RaiseGesture(FingerGesture gesture);

	void ResetGesture();

	SizeF GetSurfaceSize();
}

/// <summary>
/// Each member has an explicit value, so reordering members does not change their numbers.
/// </summary>
internal enum FingerGesture
{
	FingerLift = 0,
	FingerFlick = 1,
	FlickFinished = 2
}
