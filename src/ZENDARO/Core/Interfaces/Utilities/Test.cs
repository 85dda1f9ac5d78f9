/*
 * One test entry with a name, file path, result path, time stamp and completion flag. Clone copies
 * each of these into a new Test.
 */
using System;

namespace ZENDARO.Core.Interfaces.Utilities
{
    public class Test : ICloneable
    {
        public string Name { get; set; }
        public string FilePath { get; set; }      
        public string ResultPath { get; set; }      
        public DateTime TimeStamp { get; set; }      
        public Boolean IsCompleted { get; set; }        

        #region ICloneable
        /// <summary>
        /// A copy property by property is enough here, because strings are immutable and DateTime
        /// and Boolean are value types.
        /// </summary>
        public object Clone()
        {          
            Test test = new Test();
            test.Name = Name;
            test.FilePath = FilePath;
            test.ResultPath = ResultPath;
            test.TimeStamp = TimeStamp;
            test.IsCompleted = IsCompleted;
          
            return test;
        }
        #endregion
    }
}
