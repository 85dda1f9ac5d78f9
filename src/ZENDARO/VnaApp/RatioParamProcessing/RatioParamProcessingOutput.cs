/*
 * Packages what ratio-parameter processing exposes to its users: the response controller, the
 * processing control and the S-parameter data collection. All three are stored as given at
 * construction and, with private setters, are not replaced from outside.
 */
namespace ZENDARO.VnaApp.RatioParamProcessing
{
    using Datas;

    using Core.PostProcessings;

    using PostProcessings;

    internal class RatioParamProcessingOutput : IRatioParamProcessingOutput
    {
        private IPostProcessingControl ratioParamProcessing;

        internal RatioParamProcessingOutput(IResponseController responseController, IPostProcessingControl ratioParamProcessing, ISParamDataCollection sParamDataCollection)
        {
            this.ResponseController = responseController;
            this.ratioParamProcessing = ratioParamProcessing;
            this.SParamDataCollection = sParamDataCollection;
        }

        /// <summary>
        /// Returns the same control instance that was passed to the constructor.
        /// </summary>
        public IPostProcessingControl GetRatioParamProcessingControl()
        {
            return this.ratioParamProcessing;
        }

        public IResponseController ResponseController { get; private set; }

        public ISParamDataCollection SParamDataCollection { get; private set; }
    }
}
