using System;
using System.ComponentModel;
using System.Windows.Forms;
using PostSharp.Aspects;

namespace ZENDARO.Core.CrossCutting
{
	/// <summary>
	/// Marshals calls to the thread that owns its control.
	/// </summary>
	public sealed class CrossThreadWorker : Component
	{
		private readonly Control _guiMarshaller;
		private static CrossThreadWorker _instance;
		private delegate void MethodInvoker();

		public CrossThreadWorker(Control c)
		{
			if (c == null) throw new ArgumentNullException();
			_guiMarshaller = c;
			// Its window is made now, on the creating thread, as Windows CE makes it with the
			// control; without one InvokeRequired is false on every thread.
			_guiMarshaller.CreateControl();
		}

		/// <summary>
		/// The singleton's control is created by the first Instance() call.
		/// </summary>
		private CrossThreadWorker() : this(new Control()) { }

		public static CrossThreadWorker Instance()
		{
			return _instance ?? (_instance = new CrossThreadWorker());
		}

		public void Invoke(MethodInterceptionArgs aUserState, bool isAsynchronous)
		{
			if (!_guiMarshaller.IsDisposed && _guiMarshaller.InvokeRequired)
			{
				//Invoke (the general form of methodDelegate) also work, but will be blocking
				if (isAsynchronous)
					_guiMarshaller.BeginInvoke(new MethodInvoker(aUserState.Proceed));
				else 
					_guiMarshaller.Invoke(new MethodInvoker(aUserState.Proceed));

				// Pumps pending window messages after the call is posted or completed.
				Application.DoEvents();
			}
			else aUserState.Proceed();
		}

		//Note this is NOT the same thing as adding PostSharp MethodInterception Advice
		public void Invoke(Action methodDelegate)
		{
			// Always blocks until methodDelegate has run.
			if (!_guiMarshaller.IsDisposed && _guiMarshaller.InvokeRequired)
			{
				_guiMarshaller.Invoke(methodDelegate);
				Application.DoEvents();
			}
			else methodDelegate.Invoke();
		}
	}
}
