using System;
using System.Collections.Generic;

namespace ZENDARO.Core.Ham
{
    /// <summary>Internal implementation of the IRawMeasurementData interface</summary>
    /// <remarks>Call constructor to set the value of this shell to the <i>rawData</i></remarks>
    public class RawDataImp : IRawMeasurementData
    {
        /// <summary>Constructor for a generic list of floats.</summary>
        /// <param name="rawData">The list of floats this shell is to represent</param>
        public RawDataImp(List<float> rawData) { this.Data = rawData; }

        /// <summary>Constructor for double.</summary>
        /// <param name="rawData">The double rawData this shell is to represent</param>
        public RawDataImp(double rawData) { this.Data = rawData; }

        /// <summary>Constructor for a PCMSG (computer message object).</summary>
        /// <param name="rawData">The PCMSG rawData this shell is to represent</param>
        public RawDataImp(DspConst.PCMSG rawData) { this.Data = rawData; }

        /// <summary>Constructor for System.Object. Used to pass raw data in a shell.</summary>
        /// <param name="rawData">The rawData this shell is to represent</param>
        public RawDataImp(object rawData) { this.Data = rawData; }

        /// <summary>Gets this shells <see cref="IRawMeasurementData"/> member instance. "General Accessor"</summary>
        /// <value>The shell's <see cref="IRawMeasurementData"/> member instance</value>
        public object Data { get; set; }

    }

}
