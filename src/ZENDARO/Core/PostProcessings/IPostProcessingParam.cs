namespace ZENDARO.Core.PostProcessings
{
    /// <summary>
    /// This interface is used to derive a parameter object
    /// that's meant to work in use with IPostProcessingControl objects.
    /// 
    /// Each is used an extra parameter into the Execute() method.
    /// The thr point here is that this is optional parameter that is specified,
    /// but could be used pass interesting control items to a current Processing.
    /// </summary>
    public interface IPostProcessingParam
    {
        /// <summary>
        /// Use this object as a lock when changing the indexes.
        /// </summary>
        object SyncObject { get; }

        // Used to define a relative index
        int StartIndex { get; set; }
        /// <summary>
        /// Keep this value at or above StartIndex.
        /// </summary>
        int StopIndex { get; set; }
    }
}
