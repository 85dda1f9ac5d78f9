/*
 * Small value types and wrappers: a float 2D vector with component-wise add, subtract and exact
 * equality, a status wrapper whose conversion throws on any nonzero status, an RGBA byte color,
 * and a handle that converts to IntPtr.
 */
using System;

internal struct FloatVector2
{
	// Fields
	public float X;
	public float Y;

	// Constructors
	public FloatVector2(FloatVector2 p)
	{
		X = p.X;
		Y = p.Y;
	}

	public FloatVector2(SourcePoint p)
	{
		X = p.X;
		Y = p.Y;
	}

	public FloatVector2(float x, float y)
	{
		X = x;
		Y = y;
	}

	// Operators
	public static FloatVector2 operator +(FloatVector2 p1, FloatVector2 p2)
	{
		return new FloatVector2(p1.X + p2.X, p1.Y + p2.Y);
	}

	public static FloatVector2 operator -(FloatVector2 p1, FloatVector2 p2)
	{
		return new FloatVector2(p1.X - p2.X, p1.Y - p2.Y);
	}

	/// <summary>
	/// Null or non-FloatVector2 arguments give false; otherwise Equals2 compares with float ==, so
	/// 0 equals -0 and a NaN component never equals anything.
	/// </summary>
	public override bool Equals(object obj)
	{
		if ((obj == null) || !(obj is FloatVector2)) 
			return false;
		return Equals2((FloatVector2)obj);
	}
	public bool Equals2(FloatVector2 p)
	{
		return ((X == p.X) && (Y == p.Y));
	}
}

internal sealed class ResultWrapper
{
	public GraphicsStatus Status;

	public ResultWrapper()
	{
	}

	/// <summary>
	/// Assigning a status to a ResultWrapper acts as a check: only zero returns a wrapper, any
	/// other value throws with the status formatted into the message.
	/// </summary>
	public static implicit operator ResultWrapper(GraphicsStatus status)
	{
		ResultWrapper hr = new ResultWrapper();
		hr.Status = status;
		if (status != 0)
		{
			throw new System.Exception(string.Format(ResourceStrings.GetString("E_ErrorCode"), status));
		}
		return hr;
	}
}

internal struct ColorRgba
{
	public byte R;
	public byte G;
	public byte B;
	public byte A;

	public ColorRgba(byte red, byte green, byte blue, byte alpha)
	{
		R = red;
		G = green;
		B = blue;
		A = alpha;
	}
}

internal struct NativeHandle2
{
	internal IntPtr Handle;
	/// <summary>
	/// Lets a NativeHandle2 be passed wherever an IntPtr is expected.
	/// </summary>
	public static implicit operator IntPtr(NativeHandle2 handle)
	{
		return handle.Handle;
	}
}
