/*
 * A named job holding paths and a list of test sections. Clone builds a new JobSet whose section
 * list is new and holds a clone of each section.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Core.Interfaces.Utilities
{
    public class JobSet : ICloneable
    {
        public String Name {get; set; }
        public String ResultPath {get; set;}
        public String RelativePath {get; set;}
        public String RootDirectory { get; set; }
        public List<Section> TestSets { get; set; }

        #region ICloneable
        public object Clone()
        {
            // TestSets must not be null, since its Count is read first. Cloning each Section means
            // the copy shares no section with this job.
            List<Section> testSetList = new List<Section>(TestSets.Count);
            foreach (Section testSet in TestSets)
            {
                testSetList.Add((Section)testSet.Clone());
            }
            
            JobSet newObj = new JobSet();
            newObj.Name = Name;
            newObj.RootDirectory = RootDirectory;
            newObj.TestSets = testSetList;

            return newObj;
        }
        #endregion
    }
}
