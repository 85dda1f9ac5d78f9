/*
 * Assembles the ratio-parameter processing pipeline in its constructor. It builds an S-parameter
 * data collection with an entry per response type except EXTERN, each holding ratio data per
 * S-parameter buffer. It then builds a response controller over that collection and a
 * RatioParamProcessing control over the controller. All three are bundled into the output that
 * GetRatioParamProcessingOutput returns. Any exception during construction is rethrown as a new
 * Exception carrying the original message and stack trace text.
 */
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Generic;
using ZENDARO.Core.PostProcessings;
using static ZENDARO.VnaApp.VnaEnum;
using System.Linq;
using System.Collections.Generic;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Responses;
using System;
using ZENDARO.Configurable;

namespace ZENDARO.VnaApp.RatioParamProcessing
{
    public class RatioParamProcessingFactory
    {
        // The forward reflection is made first: the response creator copies the averaging state of
        // later responses from it, and the traces start on it.
        const ResponseEnum DefaultResponseType = ResponseEnum.S11;
        public RatioParamProcessingFactory(IRatioParamProcessingInput ratioParamProcessingInput)
        {
            try
            {
                RatioParamProcessingInput = ratioParamProcessingInput;
                var vnaPostProcessingFactory = RatioParamProcessingInput.PostProcessingParam;

                RatioParamProcessingInput = ratioParamProcessingInput;
                // The data collection is built first because both the response creator and the
                // output must share this one instance.
                ISParamDataCollection sParamDataCollection = CreateSParamDataCollection();
                IResponseController responseController = CreateResponseController(sParamDataCollection);
                // The post-processing control receives the post-processing parameters taken from
                // the input, the controller and the input itself.
                IPostProcessingControl postProcessingControl = new RatioParamProcessing(vnaPostProcessingFactory,
                    responseController, RatioParamProcessingInput);
                RatioParamProcessingOutput = new RatioParamProcessingOutput(responseController,
                    postProcessingControl, sParamDataCollection);
            }
            catch (Exception e)
            {
                throw new Exception("Error in RationDataProcesingFactory: Constructor; " + e.Message + e.StackTrace);
            }
        }

        IRatioParamProcessingInput RatioParamProcessingInput { get; set; }
        IRatioParamProcessingOutput RatioParamProcessingOutput { get; set; }


        private IResponseController CreateResponseController(
            ISParamDataCollection sParamDataCollection)
        {
            // The response creator is given the input's trace point count, its post-processing
            // parameters and the shared data collection.
            ILazyObjectCreator<ResponseEnum, IResponse> responseCreator = new ResponseCreator
                (RatioParamProcessingInput.TracePoints, RatioParamProcessingInput.PostProcessingParam,
                sParamDataCollection);

            // The response shown first is S11 until a caller picks another type.
            responseCreator.CurrentType = DefaultResponseType;
            // The controller pairs the creator with the input's displayed trace collection.
            return new ResponseController(responseCreator,
                RatioParamProcessingInput.DisplayedTraceCollection);
        }

        private ISParamDataCollection CreateSParamDataCollection()
        {
            // Every distinct ResponseEnum value except EXTERN, so EXTERN gets no data slot.
            List<ResponseEnum> responseEnums = EnumExtension.ConvertEnumToDistinctList<ResponseEnum>()
                                                   .Except(
                                                       new List<ResponseEnum> {ResponseEnum.EXTERN})
                                                   .ToList();

            List<SparamBufferEnum> sParamBufferEnums =
                                        EnumExtension.ConvertEnumToDistinctList<SparamBufferEnum>();

            // Each ratio-data collection gets a creator for every SparamBufferEnum value, and each
            // RatioData is sized to VnaConfigurable.DfltNumPoints rather than the input's trace
            // points.
            Func<IRatioDataCollection> ratioDataCreatorFunc =
                () => (IRatioDataCollection)new RatioDataCollection()
                              .WithCreator(sParamBufferEnums,
                                  () => new RatioData(VnaConfigurable.DfltNumPoints));

            // The ratio-collection factory is handed to WithCreator, so each response type gets
            // its own ratio-data collection made by that function.
            var sParamDataCollection
                = (ISParamDataCollection)new SParamDataCollection()
                      .WithCreator(responseEnums, ratioDataCreatorFunc);
            return sParamDataCollection;
        }

        /// <summary>
        /// Returns the output built in the constructor, the same instance on every call.
        /// </summary>
        public IRatioParamProcessingOutput GetRatioParamProcessingOutput()
        {
            return RatioParamProcessingOutput;
        }
    }
}
