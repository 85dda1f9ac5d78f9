using System;
using PostSharp.Aspects;
using ZENDARO.Common.MessageCenters;

namespace ZENDARO.Core.CrossCutting
{
    /// <summary>
    /// Priorities of the user-call logging where it stands beside hand-written aspect code.
    /// </summary>
    public enum LogUserCalledMethodPriority
    {
        HandCodedAspect = 2
    }

    /// <summary>
    /// Priorities of the user-set-property logging where it stands beside hand-written aspect code.
    /// </summary>
    public enum LogUserPropertyAspectPriority
    {
        HandCodedAspect = 3
    }

    /// <summary>
    /// Logs a method the user called as a keystroke (its name) before it runs.
    /// </summary>
    [Serializable]
    public sealed class LogUserCalledMethodAttribute : OnMethodBoundaryAspect
    {
        public override void OnEntry(MethodExecutionArgs args)
        {
            MessageCenter.Instance.LogKeyStroke(SourceEnum.Gui, args.Method.Name);
        }
    }
}
