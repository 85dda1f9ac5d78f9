/*
 * Extends two interfaces with writable sizing members: a point count setter and a settable buffer
 * size.
 */
#region Using Directive

using ZENDARO.VnaApp.Responses; 

#endregion

namespace ZENDARO.VnaApp.Datas
{
    public interface IIDataBuffer : IDataBuffer
    {
        void SetNumPoint(int points);
    }

    internal interface IITraceBufferCollection<S> : ITraceBufferCollection<S>
    {
        int BufferSize { get; set; }
    }
}
