/*
 * Base for post-processing parameters: holds a start and stop index range plus a per-instance
 * object to lock on.
 */
namespace ZENDARO.Core.PostProcessings
{
    public abstract class AbstractPostProcessingParam : IPostProcessingParam
    {
        public AbstractPostProcessingParam()
        {
            SyncObject = new object();
        }

        public object SyncObject { get; private set; }
        public virtual int StartIndex { get; set; }  
        public virtual int StopIndex { get; set; }
    }
}
