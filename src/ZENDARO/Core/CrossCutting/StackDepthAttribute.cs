using System;
using PostSharp.Aspects;

namespace ZENDARO.Core.CrossCutting
{
    /// <summary>
    /// Pairs with StackCheckAttribute: each intercepted call sets the shared StackMax to this
    /// instance's limit, so the limit of the current top-level call applies to every checked method.
    /// </summary>
    [Serializable]
    public sealed class StackDepthAttribute : MethodInterceptionAspect
    {
        private long stackMax;

        public StackDepthAttribute(int maxCount)
        {
            stackMax = maxCount;
            StackCheckAttribute.StackMax = maxCount;
        }

        public override void OnInvoke(MethodInterceptionArgs args)
        {
            // The counter is zeroed before and after the call so each top-level call starts with a
            // full budget, even if an earlier one was cut short.
            StackCheckAttribute.StackMax = stackMax;
            StackCheckAttribute.StackCount = 0;
            args.Proceed();
            StackCheckAttribute.StackCount = 0;
        }
    }

    [Serializable]
    public sealed class StackCheckAttribute : OnMethodBoundaryAspect
    {
        public static long StackCount = 0;
        public static long StackMax = 1000;

        /// <summary>
        /// Counts every entry and never decrements on exit, so StackCount is the total number of
        /// checked calls since the last reset, not the current depth.
        /// </summary>
        public override void OnEntry(MethodExecutionArgs eventArgs)
        {
            long stackTemp = StackCount;
            StackCount = stackTemp + 1;
            // With StackMax 1000, calls 1 to 1000 run and call 1001 returns false without running
            // its body.
            if (stackTemp >= StackMax)  //To avoid stack over flow
            {
                // Setting ReturnValue to false assumes the intercepted method returns bool.
                eventArgs.ReturnValue = false;
                eventArgs.FlowBehavior = FlowBehavior.Return;
            }
        }
    }
    


}
