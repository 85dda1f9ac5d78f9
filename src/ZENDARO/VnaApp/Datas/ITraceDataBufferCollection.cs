namespace ZENDARO.VnaApp.Datas {
    /// <summary>
    /// The data buffers of one trace, keyed by TraceDataBuffEnum (Normal, captured copies and so on).
    /// </summary>
    public interface ITraceDataBufferCollection : ITraceBufferCollection<VnaEnum.TraceDataBuffEnum> {
    }
}
