/*
 * A named group of tests. Clone returns a new Section whose list holds a clone of each Test, so
 * edits to the copy's tests leave the original's alone.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Core.Interfaces.Utilities
{
    public class Section : ICloneable
    {
        public String Name { get; set; }
        public List<Test> Tests { get; set; }

        #region ICloneable
        public object Clone()
        {

            // Tests must not be null, since its Count is read first, and a null entry would throw
            // when Clone is called on it.
            List<Test> testList = new List<Test>(Tests.Count);
            foreach (Test testSet in Tests)
            {
                testList.Add((Test)testSet.Clone());
            }

            Section newObj = new Section();
            newObj.Name = Name;
            newObj.Tests = testList;

            return newObj;
        }
        #endregion
    }
}
