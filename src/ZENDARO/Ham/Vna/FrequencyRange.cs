/*
 * Plain pair of doubles; StopFrequency precedes StartFrequency in field order.
 */
namespace ZENDARO.Ham.Vna
{    
    public struct FrequencyRange
    {
        public double StopFrequency;
        public double StartFrequency;
    }    
}
