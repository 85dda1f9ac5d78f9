/// <summary>
/// Holds a native handle value and converts to and from NativeHandle by copying it through the xh
/// field.
/// </summary>
internal struct NativeHandle2
{
	private nint handle;

	public static implicit operator NativeHandle(NativeHandle2 value)
	{
		NativeHandle result = default(NativeHandle);
		result.xh = value.handle;
		return result;
	}

	public static explicit operator NativeHandle2(NativeHandle value)
	{
		NativeHandle2 result = default(NativeHandle2);
		result.handle = value.xh;
		return result;
	}
}
