using System;
using System.Runtime.InteropServices;

namespace SonicHWLib.Sonic_uWaveVnaNios
{
    [StructLayout(LayoutKind.Sequential)]
    public struct AmplitudeOverrideStruct
    {
        /// <summary>
        /// Each field is an inline array of the SizeConst given, marshalled by value.
        /// </summary>
        [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 3)]			
		public UInt16[]             VnaCr1Overrides; // 0 = A overrides, 1 = B overrides)

		[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 3)]			
		public UInt16[]             VnaCr3Overrides; //0 = A overrides, (1 = B overrides);
		
        [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 3)]			
		public UInt16[]             VnaCr4Overrides; //0 = A overrides, (1 = B overrides);

		/// <summary>
		/// A value of -1 means no override; any other value replaces the computed setting.
		/// </summary>
		[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 2)]			
		public Int16[]              Dsa1Override;   // Overrides Value if ! -1

		[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 2)]							
		public Int16[]              Dsa2Override;   // Overrides Value if ! -1			

		[MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 2)]							
		public Int16[]              VvaOverride;    // Overrides Value if ! -1
    };

    /// <summary>
    /// Per-point synthesizer and control-line settings. The NIOS consumes one of these for each
    /// sweep point.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]

	public struct ComputedSettingsStruct
	{
		/// <summary>
		/// Frequency of setting.
		/// </summary>
		public UInt64 Frequency;			

		/// <summary>
		/// Point number for the particular struct.
		/// </summary>
		public UInt16 PointNumber;			

		/// <summary>
		/// States whether the particular point should occur in A->B or B->A measurement.
		/// </summary>
		public UInt16 Direction;			
		
		/// <summary>
		/// FOS == Output sinewave Fs = TCXO = Reference Frequency
		/// R1 == Contains the value to program the hardware PLL output divider to generate 10 MHz
		/// G1 == Contains the value to program the hardware PLL multiplier to generate 10 MHz
		/// N1W, N1F == Whole and fractional part of divider to generate a 100 Hz reference.
		/// D1F == Residual (mod 10*17) left to track down for fractional N.
		/// </summary>
		public byte R1;			

		public byte G1;			

		public UInt16 N1W;			

		/// <summary>
		/// The fractional N terms are 16 bits here but 32 bits in the Rev2 layout, so the two
		/// structures are not interchangeable.
		/// </summary>
		public UInt16 N1F;			

		public UInt16 D1F;			


		// how the PLL1 output is split into reference and output sinewaves.
		
		/// <summary>
		/// FOS should equal Fouput.
		/// </summary>
		public byte R2;			

		public byte G2;			

		public UInt16 N2W;			

		public UInt16 N2F;			

		public UInt16 D2F;			

		// how that FOS is modified before putting it out through the Synthesizer...  Only used in Ultra and Sub Bands

        /// <summary>
		/// FOS * 2^R3 * N3/D3 = Fos after freqency multiplier.
		/// </summary>
		public byte R3;			

		public byte G3;			

		public UInt16 N3W;			

		public UInt16 N3F;			

		public UInt16 D3F;			

		// How to get a reference into the Synthesizer.  In sub bands, divider is locked to Ref 2.  In all other
		// bands the Refeerence is locked to Ref 1

		/// <summary>
		/// Fref * 2^RR = Fref after frequency divider for pll 2.
		/// </summary>
		public byte RR;			

		public byte GR;			

		public UInt16 NRW;			

		public UInt32 NRF;			

		public UInt32 DRF;			


		// Divider values to optimize output power level for all frequency bands.  
		// Also the Mixer Offset DAC....
		// Divider D1 line would require a 10MHz x10 multiplier.  D1 divider is not used when
		// The multiplier is on (patch K74).
		//

		/// <summary>
		/// FOS(PLL2) = Fref * N3/D3 * A.  D1 = A. (typically 10)
		/// </summary>
		public UInt16 D1;			

        /// <summary>
        /// FOS(PLL3) = FOS(PLL2) * N3/D3
        /// </summary>
		public UInt16 D2;			

        /// <summary>
        /// FRef(PLL2) = FRef/D2
        /// </summary>
		public UInt16 D3;			

		/// <summary>
		/// D2PS1 = A-N*B.  But, D2PS1 line is not used when the multiplier is on (patch K74)...
		/// </summary>
		public UInt16 D2PS1;			


		// The DAC values that control the output sinewave heights.

		public UInt16 VT1DAC_FOS;		

		public UInt16 VT2DAC_FREF;		

		public UInt16 FOS_DitherLow;		

		public UInt16 FOS_DitherHigh;		

		/// <summary>
		/// The reserved words keep InvertPhase 4-byte aligned.
		/// </summary>
		public UInt16 reserved1;			

		public UInt16 reserved2;			

		// Should the IF(Vout) of the A and B channels be inverted

		public UInt32 InvertPhase;			

		public UInt32 FlatnessAtten;		

		public UInt32 FlatnessAtten2;		

		/// <summary>
		/// Structure containing the control line settings needed for a particular point.
		/// </summary>
		public CtrlLines myCtrlLines;		
	};

    /// <summary>
    /// Rev2 layout: it drops the PLL3 R3/G3/N3 fields and adds an IF phase accumulator and VCO
    /// selection, so IsRev2HW must pick the matching struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ComputedSettingsStruct_Rev2
    {
        /// <summary>
        /// Frequency of setting.
        /// </summary>
        public UInt64 Frequency;

        /// <summary>
        /// Point number for the particular struct.
        /// </summary>
        public UInt16 PointNumber;

        /// <summary>
        /// States whether the particular point should occur in A->B or B->A measurement.
        /// </summary>
        public UInt16 Direction;

        /// <summary>
        /// FOS == Output sinewave Fs = TCXO = Reference Frequency
        /// R1 == Contains the value to program the hardware PLL output divider to generate 10 MHz
        /// G1 == Contains the value to program the hardware PLL multiplier to generate 10 MHz
        /// N1W, N1F == Whole and fractional part of divider to generate a 100 Hz reference.
        /// D1F == Residual (mod 10*17) left to track down for fractional N.
        /// </summary>
        public byte R1;

        public byte G1;

        public UInt16 N1W;

        public UInt32 N1F;

        public UInt32 D1F;


        // how the PLL1 output is split into reference and output sinewaves.

        /// <summary>
        /// FOS should equal Fouput.
        /// </summary>
        public byte R2;

        public byte G2;

        public UInt16 N2W;

        public UInt32 N2F;

        public UInt32 D2F;

        // How to get a reference into the Synthesizer.  In sub bands, divider is locked to Ref 2.  In all other
        // bands the Refeerence is locked to Ref 1

        /// <summary>
        /// Fref * 2^RR = Fref after frequency divider for pll 2.
        /// </summary>
        public byte RR;

        public byte GR;

        public UInt16 NRW;

        public UInt32 NRF;

        public UInt32 DRF;


        // Divider values to optimize output power level for all frequency bands.  
        // Also the Mixer Offset DAC....
        // Divider D1 line would require a 10MHz x10 multiplier.  D1 divider is not used when
        // The multiplier is on (patch K74).
        //

        /// <summary>
        /// FOS(PLL2) = Fref * N3/D3 * A.  D1 = A. (typically 10)
        /// </summary>
        public UInt16 D1;

        /// <summary>
        /// FOS(PLL3) = FOS(PLL2) * N3/D3
        /// </summary>
        public UInt16 D2;

        /// <summary>
        /// D3 = D2 for Kittyhawk. D3 is not used in Kittyhawk
        /// </summary>
        public UInt16 D3;

        /// <summary>
        /// D2PS1 = A-N*B.  But, D2PS1 line is not used when the multiplier is on (patch K74)...
        /// </summary>
        public UInt16 D2PS1;


         // The DAC values that control the output sinewave heights.

        public UInt16 VT1DAC_FOS;

        public UInt16 VT2DAC_FREF;

        public UInt32 IFPhaseAccumulator;

        public byte reserved1;		

		/// <summary>
		/// Nonzero tells NIOS to use RFVCOValue and LOVCOValue instead of its own VCO choice.
		/// </summary>
		public byte UseVCOValues;
		
		public byte RFVCOValue;
		
		public byte LOVCOValue;


        // Should the IF(Vout) of the A and B channels be inverted

        public UInt32 InvertPhase;

        public UInt32 FlatnessAtten;

        public UInt32 FlatnessAtten2;

        /// <summary>
        /// Structure containing the control line settings needed for a particular point.
        /// </summary>
        public CtrlLines myCtrlLines;
    };

    /// <summary>
    /// It has strings and a byte array without MarshalAs sizes, so this structure is a managed view
    /// rather than a raw EEPROM image.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ConfigInfo_KH
    {
        public UInt32 SerialNumber;
        public string ModelNumber;
        public UInt32 NumberOfPowerOns;
        public string BoardID;
        public UInt32 HoursOfOperation;
        public byte[] OptionsInstalled;
        public UInt32 ExternalSerialNumber;
    }

    // Control line information
    [StructLayout( LayoutKind.Sequential )]	
    public struct CtrlLines
    {
            public byte	VNA_ON;
            public byte	LODIV_EN;
            public byte	UWSRC_EN;
            public byte	HET_EN;	

            public byte	MIXER_EN;
            public byte	Dummy1;
            public byte	LODBL_EN;
            public byte	RFDBL_EN;

            public byte	SAMP_EN;
            public byte	FWD_NREV;
			
			public byte FILTER;

			public byte 	REF_TUNESEL;

            public byte	HIGH;
            public byte	MID;
            public byte	LOW;
            public byte	X2;

            public byte	X4;
            public byte  CTLA_RF;
            public byte  CTLB_RF;
            public byte  CTLC_RF;

            public byte  CTLA_LO;
            public byte  CTLB_LO;
            public byte  IFSelect_RFnUW;
            public byte Dummy;
    }; 

    /// <summary>
    /// The same layout as Sonic_RFVna.DebugFrequencyStruct, declared again in this namespace.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DebugFrequencyStruct
    {
        public ulong FOSC1;
        public UInt32 FOSC2;
        public UInt32 FOSC3;
        public UInt32 FS;
        public UInt16 D1;
        public UInt16 D2;
        public UInt16 D3;
        public UInt16 D2PS1;
        public UInt16 H;
        public byte R1;
        public byte G1;
        public UInt16 N1W;
        public UInt32 N1F;
        public UInt32 D1F;
        public byte R2;
        public byte G2;
        public UInt16 N2W;
        public UInt32 N2F;
        public UInt32 D2F;
        public byte R3;
        public byte G3;
        public UInt16 N3W;
        public UInt32 N3F;
        public UInt32 D3F;
        public byte RR;
        public byte GR;
        public UInt16 NRW;
        public UInt32 NRF;
        public UInt32 DRF;
    };

    /// <summary>
    /// Values 1 through 6 mark busy states; 254 is Ready and 255 is Unknown.
    /// </summary>
    public enum NiosStatus
    {
        Launching = 1,
        VcoCal,
        IfCal,
        Sweeping,
        VvmMeasurement,
        WaitingOnExtTrigger,
        Ready = 254,
        Unknown = 255
    }

    /// <summary>
    /// There is no value 3, so a reported 3 falls outside the named errors.
    /// </summary>
    public enum LastErroValue
    {
        NoError = 0, 
        EEPRROM_WriteChecksumMismatch, 
        IntegratorTimeout,
        IFCal_IfLevelOOT = 4, 
        EEPROM_IfGainChecksumMismatch
    }

    public enum FifoOperation
    {
        ClearH2NFifo = 0,
        ClearN2HFifo = 1,
        FifoRead = ClearN2HFifo,
        FifoWrite = ClearH2NFifo
    }
}
