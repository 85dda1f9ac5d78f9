/*
 * Profiles the methods it is applied to. Each call is timed, and the time is added to a per-method
 * record in the static LogRepos dictionary. Records are keyed by method name, so overloads share
 * one record.
 */
using System;
using System.Collections.Generic;
using PostSharp.Aspects;

namespace ZENDARO.Core.CrossCutting
{
    internal class ProfileContext
    {
        public long TotalExecutionTime { get; set; } //ms
        public long TotalNumberOfCall;

        public long AverageTime; //ms

        public long NumberOfCallSmallerOrEqual3 { get; set; }
        public long NumberOfCallLargerThan3 { get; set; }
        public long LastTimeSpent { get; set; }
    }

    [Serializable]
    public sealed class LogExecutionAttribute : MethodInterceptionAspect
    {
        #region 

        internal static readonly Dictionary<String, ProfileContext> LogRepos = new Dictionary<string, ProfileContext>();

        #endregion

        
        public override void OnInvoke(MethodInterceptionArgs args)
        {
            var beforeCalTimeTick = System.DateTime.UtcNow.Ticks;
            args.Proceed();
            var afterCalTimeTick = System.DateTime.UtcNow.Ticks;
            // Converts the tick difference to milliseconds; e.g. 25,000 ticks is 2.5 ms, which the
            // int cast below stores as 2.
            var ticks = new TimeSpan(afterCalTimeTick - beforeCalTimeTick);

            var ms = ticks.TotalMilliseconds;

            ProfileContext context;
            var status = LogRepos.TryGetValue(args.Method.Name, out context);

            // The first call for a name only creates an empty record and its time is not counted,
            // so counting starts with the second call.
            if (status == false)
            {
                var ctx = new ProfileContext() { TotalExecutionTime = 0, AverageTime = 0, TotalNumberOfCall = 0 };
                LogRepos.Add(args.Method.Name, ctx);
            }
            else
            {
                    context.LastTimeSpent = (int)ms;
                    ++context.TotalNumberOfCall;
                    context.TotalExecutionTime += context.LastTimeSpent;

                    // The average is refreshed only every 600 counted calls, using integer
                    // division; e.g. 1,200 ms over 600 calls gives 2.
                    if ((context.TotalNumberOfCall % 600) == 0)
                    {
                        var avg = (context.TotalExecutionTime / context.TotalNumberOfCall);
                        context.AverageTime = avg;
                    }
            }
        }
    }
}
