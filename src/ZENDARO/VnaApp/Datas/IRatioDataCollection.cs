using ZENDARO.VnaApp.CMath;

namespace ZENDARO.VnaApp.Datas
{

    /// <summary>
    /// Ratio Buffer Collection, inherit from DataBuffer, such that
    /// for A receiver, A=Data buffer
    /// </summary>
    public interface IRatioDataCollection
    {
        /// <summary>
        /// The ratio buffer for the given S-parameter buffer id.
        /// </summary>
        IRatioData this[VnaEnum.SparamBufferEnum key] { get; }
        int NumPoints { get; set; }

        void CopyBuffer(VnaEnum.SparamBufferEnum from, VnaEnum.SparamBufferEnum to);
        /// <summary>
        /// Copies only the start..stop index range, leaving the other points in the target
        /// unchanged.
        /// </summary>
        void CopyBuffer(VnaEnum.SparamBufferEnum from, VnaEnum.SparamBufferEnum to, int startIndex, int stopIndex);
    }
}
