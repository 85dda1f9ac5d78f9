using SSEnum = ZENDARO.SysServices.SysServicesEnumerations;

namespace ZENDARO.SysServices.SaveRecall
{
    /// <summary>
    /// Save and recall of setups, calibration, trace data, S-parameter files and screen images.
    /// </summary>
    public interface ISaveRecall
    {
        void RecallChannelSetup(string pathName);

        /// <summary>
        /// Unlike RecallChannelSetup, this also brings back the calibration saved with the setup.
        /// </summary>
        void RecallChannelSetupAndCal(string pathName);

        /// <summary>
        /// The flag selects whether the data goes into the memory trace instead of the live trace.
        /// </summary>
        void RecallFormattedData(string fileName, bool isIntoMemory);

        void RecallS2PFile(string fileName);

        void RecallSXPFile(string fileName, SSEnum.SXPFileType type);

        void RecallUnformattedData(string fileName, bool isIntoMemory);

        void SaveBMPFile(string fileName);

        void SaveChannelSetup(string pathName);

        void SaveChannelSetupAndCal(string pathName);

        void SaveJPGFile(string fileName);

        void SaveMXPFile(string fileName, SSEnum.MXPFileType type);

        void SavePNGFile(string fileName);

        void SaveS2PFile(string fileName);

        void SaveSXPFile(string fileName, SSEnum.SXPFileType type);

        /// <summary>
        /// The flag picks tab separation; the overload below takes a TXTformat for tab, comma or
        /// semicolon.
        /// </summary>
        void SaveTraceFormattedData(string fileName, bool tabflag, bool useMemoryTrace);

        /// <summary>
        /// For Real Imaginary Data, tabulm format.
        /// </summary>
        /// <param name="fileName">
        /// Format output = Freq(Hz), Port, Re(Amp), Im(Amp), 
        /// Rm(Amp/Ref), Xm(Amp/Ref), ReSerPar(R) ImSerPar(R).
        /// Output depends on the measurement option chosen. </param>
        /// <param name="txtformat">tab, comma or semicolon.</param>
        void SaveTraceFormattedData(string fileName, SSEnum.TXTformat txtformat, 
                                    bool useMemoryTrace);

        /// <summary>
        /// The flag picks tab separation; the TXTformat overload below also allows comma or
        /// semicolon.
        /// </summary>
        void SaveTraceUnFormattedData(string fileName, bool tabflag, bool useMemoryTrace);

        /// <summary>
        /// For Real Imaginary Data, Unformatted.
        /// </summary>
        void SaveTraceUnFormattedData(string fileName, SSEnum.TXTformat txtformat, 
                                      bool useMemoryTrace);

        /// <summary>
        /// The flag picks tab separation; use the TXTformat overload for comma or semicolon.
        /// </summary>
        void SaveTXTFile(string fileName, bool tabflag);

        /// <summary>
        /// Format output = Freq(Hz), S21 S22 (dB angle), Rm(Amp/Ref) Xm(Amp/Ref),
        /// R1 X1 R2 X2, (dB), Rm(Amp/Ref) Xm(Amp/Ref), 
        /// Rs(ohms) Xs(ohms) Rp(ohms) Xp(ohms), Cs(pF) Ls(nH) Cp(pF), Lp(nH).
        /// </summary>
        /// <param name="fileName">Output depends on the measurement option chosen.</param>
        /// <param name="txtformat">tab, comma or semicolon.</param>
        void SaveTXTFile(string fileName, SSEnum.TXTformat txtformat);

        /// <summary>
        /// The W-prefixed image saves are a separate set of calls from SaveBMPFile, SaveJPGFile and
        /// SavePNGFile.
        /// </summary>
        void WSaveBMPFile(string fileName);

        void WSaveJPGFile(string fileName);

        void WSavePNGFile(string fileName);
    }
}
