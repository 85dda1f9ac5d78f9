using System;

namespace ZENDARO.Common
{
    /// <summary>
    /// One SCPI command of an Easy Test Tool step, as read from its command element.
    /// </summary>
    public class Command : ISCPICommand
    {
        public String CommandStr { get; set; }
        public String Param1 { get; set; }
        public OperationEnum Operation1 { get; set; }
        public MemoryLocation OpData1 { get; set; }
        public MemoryLocation Result { get; set; }
        public bool IsQuery { get; set; }
    }
}
