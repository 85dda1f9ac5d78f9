/*
 * Lets code queue one-shot actions that run before the next call to any method this aspect
 * intercepts. Each call takes and runs at most one queued action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PostSharp.Aspects;

namespace ZENDARO.Core.CrossCutting
{
    [Serializable]
    public sealed class PrecallTaskAttribute : MethodInterceptionAspect
    {
        internal static readonly Dictionary<String, Action> PendingActions = new Dictionary<string, Action>();

        public static void SubmitPrecallTask(string methodName, Action action)
        {
            // Dictionary.Add throws if an action is already queued under the same name.
            PendingActions.Add(methodName, action);
        }
        
        #region override public void OnInvoke(MethodInterceptionArgs args)
        
        public override void OnInvoke(MethodInterceptionArgs args)
        {
            if(PendingActions.Count <= 0)
            {
                args.Proceed();
                return;
            }

            var task = PendingActions.ElementAt(0);
            PendingActions.Remove(task.Key);
            task.Value();

            // If the action was queued under this method's name, it replaces the call and the
            // method itself is skipped.
            if (task.Key.Equals(args.Method.Name))
            {
                return;
            }

            args.Proceed();
        }

        #endregion 
    }
}
