/*
 * A PostSharp aspect for classes, inherited strictly by derived classes, that intercepts their
 * public non-abstract instance methods and runs them on the UI thread. A Control target uses its
 * own Invoke or BeginInvoke; any other target goes through the shared CrossThreadWorker.
 */
using System;
using System.Windows.Forms;
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using PostSharp.Extensibility;

namespace ZENDARO.Core.CrossCutting
{
	[Serializable]
	[MulticastAttributeUsage(MulticastTargets.Class, Inheritance = MulticastInheritance.Strict)]
	public class CrossThreadInstanceAttribute : TypeLevelAspect 
	{
		private readonly bool _isAsync;

		public CrossThreadInstanceAttribute(bool isAsynchronous) : this() { _isAsync = isAsynchronous; }

		/// <summary>
		/// Every attribute instance shares the one worker returned by Instance.
		/// </summary>
		private readonly CrossThreadWorker _crossThreadworker = CrossThreadWorker.Instance();

		public CrossThreadInstanceAttribute() { }

		[OnMethodInvokeAdvice]
		[MulticastPointcut(Targets = MulticastTargets.Method, Attributes = MulticastAttributes.Public | MulticastAttributes.Instance | MulticastAttributes.NonAbstract)]
		public void OnInvoke(MethodInterceptionArgs args)
		{
			// A disposed control, or a call already on the UI thread, proceeds directly on the
			// calling thread.
			var target = args.Instance as Control;
			if (target == null)
				_crossThreadworker.Invoke(args, _isAsync);
			else if (!target.IsDisposed && target.InvokeRequired)
			{
				// BeginInvoke returns without waiting for the method to finish.
				if (_isAsync)
					target.BeginInvoke(new Action(args.Proceed));
				else
					target.Invoke(new Action(args.Proceed));
			}
			else 
				args.Proceed();
		}
	}
}
