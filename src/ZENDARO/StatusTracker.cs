/// <summary>
/// Holds a NativeStatus and a context value of type p. The four-argument constructor passes the aib
/// fields of its bq arguments, or null, to NativeMethods.nq; that call's out argument fills Context
/// and its result becomes Status. ProcessRequest passes Context to NativeMethods.uz.
/// </summary>
internal sealed class StatusTracker
{
	internal NativeStatus Status;

	internal p Context;

	public StatusTracker()
	{
		Status = NativeStatus.Ok;
	}

	public StatusTracker(p context, NativeStatus status)
	{
		Status = status;
		SetContext(context);
	}

	public StatusTracker(bq first, bq second, t mode, float width)
	{
		Context = default(p);
		m firstHandle = null;
		m secondHandle = null;
		if (first != null)
		{
			firstHandle = first.aib;
		}
		if (second != null)
		{
			secondHandle = second.aib;
		}
		Status = NativeMethods.nq(firstHandle, secondHandle, mode, width, out Context);
	}

	private void SetContext(p context)
	{
		Context = context;
	}

	/// <summary>
	/// A zero result is returned without clearing Status, so Status keeps the latest nonzero code.
	/// </summary>
	private NativeStatus UpdateStatus(NativeStatus status)
	{
		if (status != 0)
		{
			return Status = status;
		}
		return status;
	}

	public NativeStatus ProcessRequest(q source, q target)
	{
		return UpdateStatus(NativeMethods.uz(Context, source, target));
	}
}
