/*
 * Represents a floating-point rectangle as origin plus size, with containment and hit tests,
 * inflation, offsetting, and an intersection and a union that write into an out parameter. Right
 * and bottom are derived as X + Width and Y + Height, and a rectangle counts as empty when either
 * side is at most Single.Epsilon.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct FloatRect
{
	public float X;
	public float Y;
	public float Width;
	public float Height;
	public FloatRect(float x, float y, float width, float height)
	{
		X = x; Y = y; Width = width; Height = height;
	}
	public FloatRect(FloatPoint point1, FloatSize point2)
	{
		X = point1.X; Y = point1.Y; Width = point2.Width; Height = point2.Height;
	}
	public FloatRect Clone()
	{
		return new FloatRect(X, Y, Width, Height);
	}
	public void CopyLocationTo(out FloatPoint loc)
	{
		loc.X = X;
		loc.Y = Y;
	}
	public void CopySizeTo(out FloatSize size)
	{
		size.Width = Width;
		size.Height = Height;
	}
	public void CopyTo(out FloatRect rect)
	{
		rect.X = X;
		rect.Y = Y;
		rect.Width = Width;
		rect.Height = Height;
	}
	public float GetLeft()
	{
		return X;
	}
	public float GetTop()
	{
		return Y;
	}
	public float GetRight()
	{
		return X + Width;
	}
	public float GetBottom()
	{
		return Y + Height;
	}
	public bool IsEmpty()
	{
		// Zero and negative sizes count as empty too, so Intersect on disjoint rectangles, which
		// yields a negative size, reports false.
		return (Width <= Single.Epsilon) || (Height <= Single.Epsilon);
	}
	public override bool Equals(object obj)
	{
		if (obj == null || !(obj is FloatRect))
			return false;
		return ValueEquals((FloatRect)obj);
	}
	public bool ValueEquals(FloatRect rect)
	{
		return X == rect.X && Y == rect.Y && Width == rect.Width && Height == rect.Height;
	}

	public bool Contains(float x, float y)
	{
		// Half-open: the left and top edges are inside and the right and bottom edges are not, so
		// for X=0 and Width=10, x=10 is outside.
		return x >= X && x < X + Width && y >= Y && y < Y + Height;
	}
	public bool Contains(FloatPoint pt)
	{
		return this.Contains(pt.X, pt.Y);
	}
	public bool ContainsRect(FloatRect rect)
	{
		// Inclusive on every edge, so a rectangle contains itself.
		return (X <= rect.X && rect.GetRight() <= GetRight() && Y <= rect.Y && rect.GetBottom() <= GetBottom());
	}
	public void Inflate(float dx, float dy)
	{
		X -= dx; Y -= dy;
		// Grows on both sides: Inflate(2, 3) on (0,0,10,10) gives (-2,-3,14,16).
		Width += 2 * dx; Height += 2 * dy;
	}

	public void Inflate(FloatPoint pt)
	{
		this.Inflate(pt.X, pt.Y);
	}
	public bool IntersectWith(FloatRect rect)
	{
		return FloatRect.Intersect(out this, this, rect);
	}
	/// <summary>
	/// Example: a=(0,0,10,10) and b=(5,5,10,10) give left 5, top 5, right 10 and bottom 10, so
	/// X=(5,5,5,5) and true.
	/// </summary>
	public static bool Intersect(out FloatRect X, FloatRect a, FloatRect b)
	{
		float right = Math.Min(a.GetRight(), b.GetRight());
		float bottom = Math.Min(a.GetBottom(), b.GetBottom());
		float left = Math.Max(a.GetLeft(), b.GetLeft());
		float top = Math.Max(a.GetTop(), b.GetTop());
		X.X = left; X.Y = top;
		X.Width = right - left; X.Height = bottom - top;
		return !X.IsEmpty();
	}
	public bool IntersectsWith(FloatRect rect)
	{
		return (GetLeft() < rect.GetRight())
			&& (GetTop() < rect.GetBottom())
			&& (GetRight() > rect.GetLeft())
			&& (GetBottom() > rect.GetTop());
	}
	/// <summary>
	/// Writes the bounding box of both inputs and returns false only when that box is itself empty.
	/// </summary>
	public static bool Union(out FloatRect X, FloatRect a, FloatRect b)
	{
		float right = Math.Max(a.GetRight(), b.GetRight());
		float bottom = Math.Max(a.GetBottom(), b.GetBottom());
		float left = Math.Min(a.GetLeft(), b.GetLeft());
		float top = Math.Min(a.GetTop(), b.GetTop());
		X.X = left; X.Y = top;
		X.Width = right - left; X.Height = bottom - top;
		return !X.IsEmpty();
	}
	public void Offset(FloatPoint pt)
	{
		this.Offset(pt.X, pt.Y);
	}
	public void Offset(float x, float y)
	{
		X += x; Y += y;
	}
}
