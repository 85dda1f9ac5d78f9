namespace ZENDARO.VnaApp.Datas
{
    /// <summary>
    /// All S-param are consolidated on channel
    /// </summary>
    public interface IRecipOrthoCollection
    {
        ///<summary>
        /// Select Tx Driving to extract Sxx , Proper values for for FilterPercents
        ///has been assigned for Synth when drive winding is Tx
        /// </summary>
        IRatioData AxBx_YDriving { get; }

        /// <summary>
        /// Select Tx Driving to extract Sxx , Proper values for for FilterPercents
        /// has been assigned for Synth when drive winding is Ty
        /// </summary>
        IRatioData AyBy_XDriving { get; }
        /// <summary>
        /// Ratio buffers for the orthogonal reciprocal measurement. SXX, SXY, SYX and SYY are also
        /// reachable through the indexer.
        /// </summary>
        int Count { get; }
        int NumPoints { get; set; }
        IRatioData SXX { get; }
        IRatioData SXY { get; }
        IRatioData SYX { get; }
        IRatioData SYY { get; }

        IRatioData this[VnaEnum.RecipOrthoTableEnum key] { get; }
    }
}
