/*
 * One reading of each inline sensor quantity as a Single field. It is a mutable struct, so a copy
 * made by assignment changes independently of the original.
 */
using System;

namespace ZENDARO.Core.Interfaces.Common.Constants
{
    public struct InlineSensorMeasurements
    {
        public Single ForwardAveragePower;
        public Single CrestFactor;
        public Single BurstAverageManual;
        public Single BurstAverageAuto;
        public Single PeakEnvelopePower;
        public Single CCDF;
        public Single ReverseAveragePower;
        public Single ReflectionCoefficient;
        public Single ReturnLoss;
        public Single StandingWaveRatio;
    }
}
