using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using PostSharp.Aspects;

namespace ZENDARO.Core.CrossCutting
{
    /// <summary>
    /// Lets the marked method run for at most the given number of seconds: the body runs on a
    /// background thread while the caller waits; past the limit the caller gets a TimeoutException
    /// and the body is left to finish on its own.
    /// </summary>
    [Serializable]
    public sealed class TimeoutAttribute : MethodInterceptionAspect
    {
        private readonly int _seconds;

        public TimeoutAttribute(int seconds)
        {
            _seconds = seconds;
        }

        public override void OnInvoke(MethodInterceptionArgs args)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    args.Proceed();
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.IsBackground = true;
            thread.Start();
            if (!thread.Join(TimeSpan.FromSeconds(_seconds)))
                throw new TimeoutException(args.Method.Name + " did not finish within " + _seconds + " s");
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
