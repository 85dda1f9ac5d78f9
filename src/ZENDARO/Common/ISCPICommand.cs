using System;

namespace ZENDARO.Common
{
    /// <summary>
    /// Encapsulates command strings
    /// </summary>
    public interface ISCPICommand
    {

        /// <summary>
        /// command string containing just the command and no parameters.
        /// </summary>
        String CommandStr { get; }

        // parameter meaning is depended of command operational mode,
        // but it is one of the following allowed types
        String Param1 { get; }


        // operation is allowed with a "root command" and is used to transfer calculated data to instrument 
        // Use "Param1" list that represent the input parameters to it        
        OperationEnum Operation1 { get; }

        // memory index in the memory buffer used by Operation
        MemoryLocation OpData1 { get; }

        // memory index in the memory buffer to store the operation result
        MemoryLocation Result { get; }


        // this command has query in instrument        
        bool IsQuery { get; }
    }
}
