/*
 * Holds the enumerations for calibration: step status, step images, thru devices, setting and kit
 * display rows, connector types, step kinds and keys, info row types and dialog types. No member
 * has an explicit value, so each one's underlying int is its zero-based position. Reordering or
 * inserting members therefore changes the number of every later member, and any stored or cast
 * value then maps to a different member.
 */
namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    /// <summary>
    /// Incomplete is value 0, so a status field that is never assigned reads as Incomplete.
    /// </summary>
    public enum CalStepStatusEnum
    {
        Incomplete,
        Processing,
        Done
    }

    /// <summary>
    /// The P2 members follow Zero, so Open through Zero keep values 0 to 11.
    /// </summary>
    public enum CalStepImageEnum
    {
        Open,
        Short,
        Load,
        Thru,
        ThruSensor,
        Isolation,
        Short1,
        Short2,

        WGLoad,
        WGThru,
        WGIsolation,

        Zero,

        OpenP2,
        ShortP2,
        LoadP2,
        Short1P2,
        Short2P2,
        WGLoadP2
    }

    public enum CalThruDeviceEnum
	{
		LineLength,
		LineDelay,
		Port1Thru,
        Port2Thru,
        /// <summary>
        /// Max equals 4, one past Port2Thru, which is the count of members declared before it.
        /// </summary>
        Max
	}

    public enum CalSettingDisplayEnum
    {
        CalLine, 

        CalType,

        DUTConnectorPort1,

        CalKitPort1,

        DUTConnectorPort2,

        CalKitPort2,

        ThruDevice,
        
        CalMethod
    }

    public enum DutConnectorTypeEnum
    {
        SevenSixteenFemale,

        SevenSixteenMale,

        KFemale,

        KMale,

        NFemale,

        NMale,
           
        SMAFemale,

        SMAMale,

        TNCFemale,

        TNCMale,

        RectangularFlange,
      
        RoundFlange,
     
        SquareFlange,

        FourPointThreeFemale,

        FourPointThreeMale,
    }

    public enum CalKitSettingDisplayEnum
	{
		Open,

		Short,

		Thru,

		ThruInTime,

		Short1,

		Short2,

		CutoffFreq,

		C0,

		C1,

		C2,

		C3,

		L0,

		L1,

		L2,
        
		L3,

        Short1L0,

        Short1L1,

        Short1L2,

        Short1L3,

        Short2L0,

        Short2L1,

        Short2L2,

		Short2L3,
    }

    public enum CalStepType
    {
        Measure,
        Apply
    }

    /// <summary>
    /// Most keys come in P1 and P2 pairs, while Thru, Isolation and ThruUpdate also have an
    /// unsuffixed form next to their pairs.
    /// </summary>
    public enum CalStepKey
    {
        OpenP1,
        OpenP2,

        ShortP1,
        ShortP2,

        Short1P1,
        Short1P2,

        Short2P1,
        Short2P2,

        LoadP1,
        LoadP2,

        Thru,
        ThruP1,
        ThruP2,

        ThruSensor,

        Isolation,
        IsolationP1,
        IsolationP2,

        ZeroSensor,

        ThruUpdate,
        ThruUpdateP1,
        ThruUpdateP2,
        ThruUpdateSensor
    }

    public enum VnaCalInfoRowTypes
    {
        TITLE,
        NORMAL,
        ERROR
    }

    /// <summary>
    /// Standard is value 0, so it is the default for an unassigned field.
    /// </summary>
    public enum CalibrationDialogType
    {
        Standard, 
        ThruUpdate
    }
}
