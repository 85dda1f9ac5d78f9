/*
 * Wraps a GDI+ image-attributes handle and forwards colour-key, gamma, no-op, reset and identity
 * settings for one ColorAdjustType category to NativeMethods. Each status passes through
 * SetStatus, which records only failures, so lastStatus holds the latest failing code until
 * GetLastStatus returns and clears it. Only Delete frees the handle.
 */
using System.Drawing;
using EvreRex.TextViewer;
using GdiplusStatus = EvreRex.TextViewer.NativeStatus;
using ColorAdjustKind = System.Drawing.Imaging.ColorAdjustType;

namespace EvreRex.MonthCalendarInternals;

internal sealed class ImageAttributes2
{
	private GdiplusStatus lastStatus = GdiplusStatus.Ok;
	internal NativeHandle NativeAttributes;

	private ImageAttributes2()
	{
		NativeAttributes = default(NativeHandle);
		lastStatus = NativeMethods.GdipCreateImageAttributes(out NativeAttributes);
	}

	/// <summary>
	/// Adopts an existing handle without a native call, as Clone does, and takes its status from
	/// the caller.
	/// </summary>
	internal ImageAttributes2(NativeHandle handle, GdiplusStatus status)
	{
		SetNativeHandle(handle);
		lastStatus = status;
	}


	/// <summary>
	/// The Clear methods call the same native setters with the enable flag false, which turns that
	/// adjustment off for the category. The colour and gamma arguments then carry zero.
	/// </summary>
	private GdiplusStatus ClearColorKey(ColorAdjustKind kind)
	{
		return SetStatus(NativeMethods.GdipSetImageAttributesColorKeys(NativeAttributes, kind, false, 0, 0));
	}

	private GdiplusStatus ClearGamma(ColorAdjustKind kind)
	{
		return SetStatus(NativeMethods.GdipSetImageAttributesGamma(NativeAttributes, kind, false, 0f));
	}

	private GdiplusStatus ClearNoOp(ColorAdjustKind kind)
	{
		return SetStatus(NativeMethods.GdipSetImageAttributesNoOp(NativeAttributes, kind, false));
	}

	private ImageAttributes2 Clone()
	{
		NativeHandle handle;
		SetStatus(NativeMethods.GdipCloneImageAttributes(NativeAttributes, out handle));
		// The copy inherits this object's lastStatus, which a successful clone leaves alone. An
		// unread earlier failure therefore shows on both objects.
		return new ImageAttributes2(handle, lastStatus);
	}

	private void Delete()
	{
		NativeMethods.GdipDisposeImageAttributes(NativeAttributes);
	}

	private GdiplusStatus GetLastStatus()
	{
		GdiplusStatus result = lastStatus;
		lastStatus = GdiplusStatus.Ok;
		return result;
	}

	private GdiplusStatus Reset(ColorAdjustKind kind)
	{
		return SetStatus(NativeMethods.GdipResetImageAttributes(NativeAttributes, kind));
	}

	private GdiplusStatus SetColorKey(Color low, Color high, ColorAdjustKind kind)
	{
		return SetStatus(NativeMethods.GdipSetImageAttributesColorKeys(NativeAttributes, kind, true, low.ToArgb(), high.ToArgb()));
	}

	private GdiplusStatus SetGamma(float gamma, ColorAdjustKind kind)
	{
		return SetStatus(NativeMethods.GdipSetImageAttributesGamma(NativeAttributes, kind, true, gamma));
	}

	internal void SetNativeHandle(NativeHandle handle)
	{
		NativeAttributes = handle;
	}

	private GdiplusStatus SetNoOp(ColorAdjustKind kind)
	{
		return SetStatus(NativeMethods.GdipSetImageAttributesNoOp(NativeAttributes, kind, true));
	}

	/// <summary>
	/// Zero means Ok and returns without touching lastStatus, so a failure followed by a success
	/// still leaves the failure recorded.
	/// </summary>
	private GdiplusStatus SetStatus(GdiplusStatus status)
	{
		if ((int)status != 0)
		{
			return lastStatus = status;
		}
		return status;
	}

	private GdiplusStatus SetToIdentity(ColorAdjustKind kind)
	{
		return SetStatus(NativeMethods.GdipSetImageAttributesToIdentity(NativeAttributes, kind));
	}
}
