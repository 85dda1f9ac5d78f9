/*
 * Turns a response type into a configured ratio response object. Built-in types become
 * S-parameters whose numerator, denominator and driving port are set by a switch, and whose raw,
 * corrected and post-process buffers are then looked up in the S-parameter collection by response
 * type. User-defined types become ratios over One with a buffer of their own, sized to the
 * application point count. Every built response takes the collection's sync object and, when the
 * collection already holds responses, the averaging state of its S11 entry. CreateDefaultObject
 * selects S11 and runs the same build path.
 */
namespace ZENDARO.VnaApp.RatioParamProcessing
{
    using System.Collections.Generic;

    using Common.Generic;

    using static Core.MTEnum;

    using Datas;

    using DataQueues;

    using PostProcessings;

    using Vna;

    using Responses;

    using static VnaEnum;

    /// <summary>
    /// Creates responses on demand: built-in types as S-parameter ratios with shared raw, corrected
    /// and post-process buffers, user-defined types as ratios over the transmission reference with
    /// their own buffer.
    /// </summary>
    internal class ResponseCreator : LazyObjectCreator<ResponseEnum, IResponse>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Leaves the response collection to the base class's parameterless constructor; otherwise
        /// it stores the same three references as the other overload.
        /// </summary>
        internal ResponseCreator(
            Dictionary<PortNumberEnum, List<ITracePoint>> tracePoints,
            IVnaPostProcessingParam processingParams,
            ISParamDataCollection sparamCollection)
        {
            this.TracePoints = tracePoints;
            this.ProcessingParams = processingParams;
            this.SparamCollection = sparamCollection;
        }

        /// <summary>
        /// Hands an existing response collection to the base, so BuildObjects takes its sync object
        /// and averaging state from that collection.
        /// </summary>
        internal ResponseCreator(
            Dictionary<PortNumberEnum, List<ITracePoint>> tracePoints,
            IVnaPostProcessingParam processingParams,
            ISParamDataCollection sparamCollection,
            IObjectCollection<ResponseEnum, IResponse> responses)
            : base(responses)
        {
            this.TracePoints = tracePoints;
            this.ProcessingParams = processingParams;
            this.SparamCollection = sparamCollection;
        }

        #endregion

        #region Properties

        private IVnaPostProcessingParam ProcessingParams { get; set; }

        private ISParamDataCollection SparamCollection { get; set; }

        /// <summary>
        /// Per-port trace point lists passed to every response built here; each response receives
        /// the same dictionary reference.
        /// </summary>
        private Dictionary<PortNumberEnum, List<ITracePoint>> TracePoints { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Result depends only on the requested type and the collection's current contents; each
        /// call creates a new response object.
        /// </summary>
        public override IResponse BuildObjects(ResponseEnum value)
        {
            IIResponse response;

            ResponseTableBitField tableBitfield = new ResponseTableBitField();

            // The branch decides where data lives: built-in types share buffers held in the
            // S-parameter collection, while user-defined types get a private buffer.
            if(!Vna.Extensions.EnumExtensions.IsUserDefined(value))
            {
                // Cases not listed in the switch keep the S-parameter's defaults; the buffer
                // lookups below then use that response type.
                response = new SParameter(value, tableBitfield, this.TracePoints);
                // ResponseType must be set before the buffer lookups that follow the switch,
                // because they index the collection by it; for example, S21 sets B2 over A1 driven
                // from port 1 and then reads the S21 raw, corrected and post-process buffers.
                switch(value)
                {
                    case ResponseEnum.S11:
                        response.ResponseType = ResponseEnum.S11;
                        response.Numerator = ParamDefEnum.B1;
                        response.Denominator = ParamDefEnum.A1;
                        response.DrivingPort = PortNumberEnum.Port1;
                        break;

                    case ResponseEnum.S12:
                        response.ResponseType = ResponseEnum.S12;
                        response.Numerator = ParamDefEnum.B1;
                        response.Denominator = ParamDefEnum.A2;
                        response.DrivingPort = PortNumberEnum.Port2;
                        break;

                    case ResponseEnum.S21:
                        response.ResponseType = ResponseEnum.S21;
                        response.Numerator = ParamDefEnum.B2;
                        response.Denominator = ParamDefEnum.A1;
                        response.DrivingPort = PortNumberEnum.Port1;
                        break;

                    case ResponseEnum.S22:
                        response.ResponseType = ResponseEnum.S22;
                        response.Numerator = ParamDefEnum.B2;
                        response.Denominator = ParamDefEnum.A2;
                        response.DrivingPort = PortNumberEnum.Port2;
                        break;

                    // Uses One as the denominator, as the user-defined ratios do, rather than a
                    // port wave.
                    case ResponseEnum.ScalarS21:
                        response.ResponseType = ResponseEnum.ScalarS21;
                        response.Numerator = ParamDefEnum.pm;
                        response.Denominator = ParamDefEnum.One;
                        response.DrivingPort = PortNumberEnum.Port1;
                        break;

                    case ResponseEnum.ExtSrcPort1:
                        response.ResponseType = ResponseEnum.ExtSrcPort1;
                        response.Numerator = ParamDefEnum.B2;
                        response.Denominator = ParamDefEnum.B1;
                        response.DrivingPort = PortNumberEnum.Port1;
                        // Reverse transmission is driven from port 1 while its second variant is
                        // driven from port 2 with the ratio inverted.
                        break;

                    case ResponseEnum.ExtSrcPort2:
                        response.ResponseType = ResponseEnum.ExtSrcPort2;
                        response.Numerator = ParamDefEnum.B1;
                        response.Denominator = ParamDefEnum.B2;
                        response.DrivingPort = PortNumberEnum.Port2;
                        break;
                }

                ((ISParamDataInterface)response).RawDataInterface = this.SparamCollection[response.ResponseType][SparamBufferEnum.Raw];

                ((ISParamDataInterface)response).CorrectedDataInterface = this.SparamCollection[response.ResponseType][SparamBufferEnum.Corrected];

                ((ISParamDataInterface)response).PostProcessDataInterface = this.SparamCollection[response.ResponseType][SparamBufferEnum.PostProcess];
            }
            else
            {
                // Defaults used for user-defined types not listed in the switch.
                ParamDefEnum numerator = ParamDefEnum.A1;
                PortNumberEnum drivingPort = PortNumberEnum.Port1;

                // The numerator and driving port move together, e.g. UserDefined4 gives B2 over
                // One driven from port 2.
                switch(value)
                {
                    case ResponseEnum.UserDefined2:
                        numerator = ParamDefEnum.A2;
                        drivingPort = PortNumberEnum.Port2;
                        break;

                    case ResponseEnum.UserDefined3:
                        numerator = ParamDefEnum.B1;
                        drivingPort = PortNumberEnum.Port1;
                        break;

                    case ResponseEnum.UserDefined4:
                        numerator = ParamDefEnum.B2;
                        drivingPort = PortNumberEnum.Port2;
                        break;
                }

                // The RatioData buffer is new on every build and is not registered in the
                // S-parameter collection, so building the same user-defined type twice yields two
                // separate buffers.
                response = new UserDefinedParameter(value, tableBitfield, this.TracePoints)
                {
                    Numerator = numerator,
                    Denominator = ParamDefEnum.One,
                    DrivingPort = drivingPort,
                    ResponseType = value,
                    DataInterface = new RatioData(this.ProcessingParams.ApplicationNumPoints)
                };
            }

            // All responses from one collection share its sync object.
            response.SyncLock = this.ObjectCollection.SyncObject;

            // On an empty collection nothing is copied and the new response keeps its own
            // averaging defaults.
            if(this.ObjectCollection.Objects.Count >= 1)
            {
                // New responses copy averaging state from the forward reflection response so they
                // join an average in progress; this lookup requires that response to be present
                // whenever the collection is non-empty.
                var firstResponse = this.ObjectCollection.Objects[ResponseEnum.S11];
                response.IsAveragingOn = firstResponse.IsAveragingOn;
                response.AveragingFactor = firstResponse.AveragingFactor;
                response.AveragingCount = firstResponse.AveragingCount;
            }
            return response;
        }

        public override IResponse CreateDefaultObject()
        {
            // Forward reflection is the default, which also makes it the averaging source for
            // later responses.
            this.CurrentType = ResponseEnum.S11;
            // Because the type is stored in CurrentType first, the built response is reported as
            // S11; on an empty collection no averaging state is copied.
            return this.BuildObjects(this.CurrentType);
        }

        #endregion
    }
}
