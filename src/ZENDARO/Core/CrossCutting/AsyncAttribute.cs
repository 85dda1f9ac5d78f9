using System;
using System.Threading;
using PostSharp.Aspects;

namespace ZENDARO.Core.CrossCutting
{
    /// <summary>
    /// Runs the marked method on a background thread of its own and returns at once (fire and
    /// forget). A method with a result returns its default to the caller.
    /// </summary>
    [Serializable]
    public sealed class AsyncAttribute : MethodInterceptionAspect
    {
        public override void OnInvoke(MethodInterceptionArgs args)
        {
            var thread = new Thread(args.Proceed);
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
