/*
 * A PostSharp aspect that lets another thread abort methods at their entry. Once SignalCancelEvent
 * sets a process-wide ManualResetEvent, every method carrying the aspect throws
 * CanelRequestException on entry. This continues until RestCanelEvent clears the event. The role
 * attributes order this aspect before the tracing aspects.
 */
using System;
using System.Threading;
using PostSharp.Aspects;
using PostSharp.Extensibility;
using PostSharp.Aspects.Dependencies;


namespace ZENDARO.Core.CrossCutting
{
    [Serializable]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    [ProvideAspectRole("Validation")]
    [AspectRoleDependency(AspectDependencyAction.Order, AspectDependencyPosition.Before, "Tracing")]
    public sealed class CheckCancelAttribute : OnMethodBoundaryAspect
    {
        public static void RestCanelEvent()
        {
            IsCancelPending.Reset();
        }
        public static void SignalCancelEvent()
        {
            IsCancelPending.Set();
        }
        private readonly int _waitTime = 0;

        public CheckCancelAttribute(int waitTime)
        {
            _waitTime = waitTime;
        }

        public CheckCancelAttribute()
            : this(0)
        {

        }
        // This method is executed before the body of methods to which this aspect is applied.
        public override void OnEntry(MethodExecutionArgs args)
        {
            // Polls the event with a 1 ms wait. The event is not reset here, so later entries keep
            // throwing until RestCanelEvent is called.
            if (IsCancelPending.WaitOne(1, false))
            {
                throw new CanelRequestException();
            }
            base.OnEntry(args);
        }

        /// <summary>
        /// Static, so one cancel request affects every method woven with this aspect in the
        /// process.
        /// </summary>
        private static readonly ManualResetEvent IsCancelPending = new ManualResetEvent(false);
    }

    public class CanelRequestException : Exception
    {
        public CanelRequestException()
        {

        }

    }
}
