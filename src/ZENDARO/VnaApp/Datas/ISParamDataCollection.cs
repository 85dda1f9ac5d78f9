#region using

using ZENDARO.VnaApp.CMath;
#endregion

namespace ZENDARO.VnaApp.Datas
{
    /// <summary>
    /// S-parameter ratio collections keyed by response. Call ContainsKey before using the indexer,
    /// because not every response may be present.
    /// </summary>
    public interface ISParamDataCollection
    {
        int NumPoints { get; set; }
        bool ContainsKey(VnaEnum.ResponseEnum key);

        /// <summary>
        /// IRatioDataCollection is a representation Sxx, Sxy, Syx ..... etc
        /// For example: Sxx is an array with 4 buffers, numPoint, Ax(on)Bx(off)...noRatio
        /// </summary>
        IRatioDataCollection this[VnaEnum.ResponseEnum key] { get; }
    }
}
