using System.Windows.Forms;

namespace ZENDARO.Core.CrossCutting
{
    /// <summary>
    /// WARNNING! Attach to method that is threading independent.
    /// Sending Cross thread event. Invoked when change control instance, as(SENSING SWITCHING) example. (ATTENTION... DO NOT ALLOW BACK GROUND THREAD BYPASS)
    /// Keep in-mind it. By passing can only allow exceptional guys, however, needs tons of headache to track down the 
    /// threading issue for control violation.
    /// A procedural programming attitude setup has been made.
    /// This attitude background is essential of mandate of customer to setup so when GUI met weired situation, they have idea what is going on in background.
    /// </summary>
    [System.Serializable]
    public sealed class CrossThreadMethodAttribute : PostSharp.Aspects.MethodInterceptionAspect
    {
        private readonly bool _isAsync;

        public CrossThreadMethodAttribute(bool isAsynchronous) : this()
        {
            this._isAsync = isAsynchronous;
        }

        [System.NonSerialized]
        private CrossThreadWorker _crossThreadworker = CrossThreadWorker.Instance();

        public CrossThreadMethodAttribute()
        {
        }
        
        #region override public void OnInvoke(PostSharp.Aspects.MethodInterceptionArgs args)

        public override void OnInvoke(PostSharp.Aspects.MethodInterceptionArgs args)
        {
            // Non-control targets are handed to the shared CrossThreadWorker. Controls are
            // marshalled to their UI thread only when they need it.
            var control = args.Instance as Control;
            if (control == null)
            {
                if (this._crossThreadworker == null)
                    this._crossThreadworker = CrossThreadWorker.Instance();
                this._crossThreadworker.Invoke(args, _isAsync);
            }
            else if (!control.IsDisposed && control.InvokeRequired)
            {
                // BeginInvoke returns without waiting, so any return value or exception from the
                // method is not seen by the caller.
                if (this._isAsync == true)
                    control.BeginInvoke((global::System.Action)(args.Proceed));
                else
                    control.Invoke((global::System.Action)(args.Proceed));
            }
            else
                args.Proceed();

        }
        #endregion
    }
}
