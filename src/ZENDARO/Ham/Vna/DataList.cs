namespace ZENDARO.Ham.Vna
{
    /// <summary>
    /// Values of the sweep's SweepFactoryFrequencies: the frequency list a sweep runs on (the
    /// application's sweep mode: 0 linear, 1 factory frequencies, 2 a discrete list).
    /// </summary>
    public enum DataList
    {
        FREQ_DISCRETE = 2
    }
}
