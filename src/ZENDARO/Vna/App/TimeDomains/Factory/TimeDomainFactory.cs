/*
 * Keeps one time-domain builder per channel name in a static registry. A channel must first be
 * registered through GetTimeDomainChanBuilder; the two lookup methods then return that channel's
 * controls or a single trace's controls from the stored builder, and throw ArgumentException for
 * unregistered names.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Vna.App.LineMediaSetup;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Sweeps;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.TimeDomains.Factory
{
    public  class TimeDomainFactory
    {
        /// <summary>
        /// Shared by every caller in the process and keyed by the exact channel name; the code
        /// shown only adds entries and never removes them.
        /// </summary>
        static readonly Dictionary<string, ITimeDomainBuilder> Builders = new Dictionary<string, ITimeDomainBuilder>();

        public static ITimeDomainBuilder GetTimeDomainChanBuilder(string chanName, IVnaPostProcessingParam postProcessingParam
          , ISweepContext sweepContext, ILineMediaSetup lineMediaSetup, IList<IList<FloatComplex>> traceInOutBuffers, List<Action<bool>> setTraceProcessingBlockDelegates)
        {
            var newTimeDomainBuilder = new TimeDomainBuilder();
            var timeDomainBuilder = newTimeDomainBuilder.WithChanName(chanName).WithChanInputs(postProcessingParam
                                    , sweepContext, lineMediaSetup, traceInOutBuffers, setTraceProcessingBlockDelegates).Build();
            // Add throws ArgumentException if this name is already registered, after the new
            // builder has been built, and throws ArgumentNullException for a null name.
            TimeDomainFactory.Builders.Add(chanName, timeDomainBuilder);

            return timeDomainBuilder;

        }

        public static ITimeDomainSetup GetTimeDomainChanControl(string chanName)
        {
           

            if (Builders.ContainsKey(chanName))
            {
                return Builders[chanName].GetTimeDomainChanControl();
            }
            else
            {
                throw new ArgumentException("Not enough info to build the Time Domain Control");
            }

        }


        public static ITimeDomainTraceSetup GetTimeDomainControl(string chanName, TraceEnum traceNum)
        {
           

            if (Builders.ContainsKey(chanName))
            {
                // The trace number is passed on unchanged, so the stored builder decides what a
                // given TraceEnum value maps to.
                return Builders[chanName].GetTimeDomainControl(traceNum);
            }
            else
            {
                throw new ArgumentException("Not enough info to build the Time Domain Control");
            }

        }



    }

}
