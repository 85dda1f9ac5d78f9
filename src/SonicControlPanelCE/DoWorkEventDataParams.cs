namespace SonicControlPanelCE
{
    /// <summary>
    /// The sweep a background worker runs, handed to it as its DoWork argument: where it starts
    /// and how far apart its points are (MHz), how many points and samples per point, whether it
    /// repeats, which calibration step its data feeds, the driving port of a VVM measurement, and
    /// where to save the data if it is saved.
    /// </summary>
    public class DoWorkEventDataParams
    {
        public double StartFrequency { get; set; }
        public double StepSize { get; set; }
        public uint TotalPoints { get; set; }
        public uint SamplesPerPoint { get; set; }
        public bool ContinuousSweep { get; set; }
        public CalibrationState CurrentCalibrationState { get; set; }
        public ushort MeasurementDirection { get; set; }
        public bool SaveDataToFile { get; set; }
        public string FilePath { get; set; }
    }
}
