/*
 * Declares the nested enums of the partial class cVnaDeviceFunctions; three are private, so only
 * that class can name them, while SweepStatusFlag and VVMDataType are visible across the assembly.
 */
using ZENDARO.Common;
using ZENDARO.Configurable;
using ZENDARO.Core.Interfaces;
using ZENDARO.PublicInterfaces;



using ZENDARO.SCPI;

using ZENDARO.VnaApp.SCPI;

namespace ZENDARO.VnaApp.SCPI
{
	// ********************************
	// ********************************
	public partial class cVnaDeviceFunctions
	{
		// ************************************************
		private enum CalStepEnum
		{
			/// <summary>
			/// With no explicit values, members number from zero in declaration order, so
			/// reordering them changes their numbers.
			/// </summary>
			Initialize,
			Save,
			All
		}

		// ************************************************
		private enum DataFormatEnum
		{
			ASC,
			INT,
			REAL
		}

		// ************************************************
		private enum DataTypeEnum
		{
			FinalData,
			ComplexData,
			MemoryData,
			ComplexMemoryData
		}

		// ************************************************
		internal enum SweepStatusFlag : ulong
		{
			/// <summary>
			/// Zero sets no bits, so test for Restarted by equality, not by a bitwise AND.
			/// </summary>
			Restarted = 0,
			/// <summary>
			/// 1 &lt;&lt; 8 gives 256, so this is bit 8 of the ulong.
			/// </summary>
			Completed = 1 << 8,
		};

		// ************************************************
		internal enum VVMDataType
		{
			Raw,
			FinalAbsolute,
			FinalRelative,
		};

	}
}
