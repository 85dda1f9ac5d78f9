using System;

namespace ZENDARO.Common
{
    /*****************************************************************************
     * Summary:
     *      Memory slots in which ETT values can be stored.
     *  
     * none => no memory slot
     ********************************************************************/
    public enum MemoryLocation
    {
        /// <summary>
        /// This is the default value, meaning no slot. Operations that target none have no storage
        /// to read or write.
        /// </summary>
        none,
        memory1,
        memory2,
        memory3,
        memory4,
        memory5
    }

    /*****************************************************************************
    * Summary:
    *      Maintain list of set of operations. Detailed operation on top of
    *      registers and memories.
    * 
    * Defines 5 types of operations
    *  
    * none =>    Invalid operation from any interaction to any kind of storage.
    * add =>      operation include 'result = x1 + x2'
    * subtract => operation include 'result = x1 - x2'
    * multiply => operation include 'result = x1 * x2'
    * divide =>   operation include 'result = x1 / x2'
    *********************************************************************/
    public enum OperationEnum
    {
        /// <summary>
        /// This is the default value, meaning no operation is applied.
        /// </summary>
        none,
        add,
        subtract,
        multiply,
        divide
    }

    /*******************************************************************************
    * Summary:
    *      The enum types are associated with the each step like save state or caption.
    * 
    * ImageStep => Shows pictures associated with the step.
    * PromptStep => Shows prompt associated with the step.
    * InstrumentSetupStep => interact with ETT registors or sound level.
    * SaveStep => Saves step states(collections of key presses) to the result file.
    *************************************************************************/
    public enum EttStepType
    {
        ImageStep,
        PromptStep,
        InstrumentSetupStep,
        SaveStep,
        /// <summary>
        /// This value is not covered by the summary above. Steps of this type carry SCPI commands,
        /// as set out in IEttSCPIStep.
        /// </summary>
        SCPIStep,

        // The names the step files and the step classes use.
        Image = ImageStep,
        Prompt = PromptStep,
        Setup = InstrumentSetupStep,
        Save = SaveStep,
        SCPI = SCPIStep
    }

    /// <summary>
    /// Reads a guided test script one step at a time. Steps can be read forward and backward.
    /// </summary>
    public interface IEttFileParser
    {
        /********************************************************************************
        * Summary
        *      Check the first line and starting tag of the file and confirm its the configuration
        *      file. Then creates list of settings, loops, and operations.
        * 
        *
        * Parameters:
        *   string:(Indicates the path of file))
        * 
        * return:
        *   bool: (indicates of the interaction has success or crash)
        * 
        *********************************************************************************/
        bool Load(string path);

        /********************************************************************************
        *Summary
        *      Clear lists related to the reader. 
        *
        * Parameters:
        * 
        * return: 
        *   bool: (indicates the interaction has success or crash)
        * 
        *********************************************************************************/
        bool Unload();

        /********************************************************************************
        * Summary
        *      Read and parse the next step
        *           
        * Parameters:
        *      void
        * 
        *  return:
        *      step: (Next available step of the settings file)
        * 
        *********************************************************************************/
        EttStep ReadNext();

        /********************************************************************************
        * Summary:    
        *      Read and Parse the last step.
        *          
        * Parameters:
        *      void
        *      
        * return:
        *      step: (last available step of the settings file)
        * 
        *********************************************************************************/
        EttStep ReadPrevious();

        /********************************************************************************
        * Summary:    
        *      Returns memory associated with the given location
        *      
        * Parameters:
        *      MemoryLocation: (in this callee requests look up for its corresponding memory )
        *      
        * return:
        *      string: (value stored in the given memory location)
        *   
        *********************************************************************************/
        string GetMemoryValue(MemoryLocation location);

        /// <summary>
        /// Stores the value in the slot currently selected by CurrentLocation, so set
        /// CurrentLocation first.
        /// </summary>
        void SetCurrentMemoryValue(string value);

        MemoryLocation CurrentLocation { get; set; }

        // Returns header information
        IEttHeader Header { get; }

        // Get ETT version
        IFWVersion EttReaderVersion { get; }

        // ETT Reading state
        bool InReadingState { get; }

    }
}
