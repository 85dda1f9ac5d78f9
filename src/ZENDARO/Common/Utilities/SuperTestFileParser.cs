using ZENDARO.Common.Extensions;
using ZENDARO.Core.Interfaces.Utilities;
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
namespace ZENDARO.Common.Utilities
{
    /// <summary>
    /// The SuperTestFileParser is the file parser class used to serailize and deserilize the JobSet, Section and Test.
    /// </summary>
    public static class SuperTestFileParser
    {
        #region Vaiables
        /// <summary>
        /// Always written to the file; it is not checked on read.
        /// </summary>
        private const string FileVersion = "1.00";

        #region Tag
        /// <summary>
        /// Define the xml tage for root element
        /// </summary>
        internal const string RootTag = "RendalorSuperTest";
        /// <summary>
        /// Define the xml tage for job element
        /// </summary>
        internal const string JobSetTag = "JobSet";
        /// <summary>
        /// Define the xml tage for Section element
        /// </summary>
        internal const string TestSetTag = "Section";
        /// <summary>
        /// Define the xml tage for test element
        /// </summary>
        internal const string TestFileTag = "TestFile";
        /// <summary>
        /// Define the xml tage for name
        /// </summary>
        internal const string NameTag = "Name";
        /// <summary>
        /// Define the xml tage for result path
        /// </summary>
        internal const string ResultPathTag = "ResultPath";
        /// <summary>
        /// Define the xml tage for time stamp
        /// </summary>
        internal const string TimeStampTag = "TimeStamp";
        /// <summary>
        /// Define the xml tage for file version
        /// </summary>
        internal const string FileVersionTag = "FileVersion";
        #endregion
        /// <summary>
        /// Define SuperTestFile Extension
        /// </summary>
        public const string SuperTestFileExtension = ".ettx";
        /// <summary>
        /// Define SuperTest Log Extension
        /// </summary>
        public const string SuperTestLogExtension = ".log";
        #endregion

        #region Public methods

        #region Method
        /// <summary>
        /// Write jobset to file 
        /// </summary>
        /// <param name="jobset">JobSet object contain all the test</param>
        /// <param name="dir">Diretory to save the file</param>
        /// <param name="fileName">Job file name</param>
        /// <returns>true if sucessfully save, else false</returns>
        public static bool WriteToFile(JobSet jobset, string dir, string fileName)
        {
            try
            {
                string fullPath = Path.Combine(dir, fileName);
                DirectoryInfo dirInfo = new DirectoryInfo(dir);
                // Hidden or read-only target folders are refused before anything is written.
                if (dirInfo.IsHidden() || dirInfo.IsReadOnly())
                    return false;

                XElement root = new XElement(RootTag);
                root.Add(new XElement(FileVersionTag, FileVersion));
                root.Add(jobset.ToXElement());

                XDocument doc = new XDocument(root);
                // StreamWriter overwrites an existing file, and any IO error is turned into a
                // false return by the catch.
                using (StreamWriter sw = new StreamWriter(fullPath))
                {
                    doc.Save(sw);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Serializes the job set into an XML element.
        /// </summary>
        /// <returns>The XML element containing the job set</returns>
        public static XElement ToXElement(this JobSet jobset)
        {
            XElement jobElem = new XElement(JobSetTag,
                new XAttribute(NameTag, jobset.Name),
                new XAttribute(ResultPathTag, jobset.RelativePath));

            foreach (var testset in jobset.TestSets)
                jobElem.Add(testset.ToXElement());

            return jobElem;
        }
        /// <summary>
        /// Write xml element for a test section
        /// </summary>
        /// <param name="testset">Test section</param>
        /// <returns>A xml element in form of test section</returns>
        public static XElement ToXElement(this Section testset)
        {
            XElement testsetElem = new XElement(TestSetTag,
                new XAttribute(NameTag, testset.Name));

            foreach (var test in testset.Tests)
                testsetElem.Add(test.ToXElement());

            return testsetElem;
        }

        /// <summary>
        /// Write test into xml element
        /// </summary>
        /// <param name="test">Test to write</param>
        /// <returns>Xml element contain the test </returns>
        public static XElement ToXElement(this Test test)
        {
            // The time stamp attribute is what marks a test as completed when the file is read
            // back.
            if (test.IsCompleted)
                return new XElement(TestFileTag,
                    new XAttribute(TimeStampTag, test.TimeStamp.ToString()),
                    test.Name);
            else
                return new XElement(TestFileTag, test.Name);
        }
        /// <summary>
        /// Only peek the job name in the file
        /// </summary>
        /// <param name="fileName">file to peek the job name</param>
        /// <returns>name of the job set</returns>
        public static string PeekJobName(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }

            // XML errors are not caught here and are passed to the caller.
            XDocument doc = LoadDocument(fileName);
            XElement root = doc.Element(RootTag);
            if (root == null) return null;
            XElement jobset = root.Element(JobSetTag);
            if (jobset == null) return null;
            XAttribute attr = jobset.Attribute(NameTag);
            if (attr == null) return null;
            return attr.Value;
        }

        /// <summary>
        /// Read JobSet from a file
        /// </summary>
        /// <param name="fileName">file includes jobset</param>
        /// <returns>jobset</returns>
        public static JobSet ReadFromFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                XDocument doc = LoadDocument(fileName);
                XElement root = doc.Element(RootTag);
                // A missing JobSet element gives null through the null check in ToJobSet.
                return root == null ? null : root.Element(JobSetTag).ToJobSet(Path.GetDirectoryName(fileName));
            }

            return null;
        }
        /// <summary>
        /// Load an xml file without processing document type definitions
        /// </summary>
        /// <param name="fileName">file to load</param>
        /// <returns>the loaded document</returns>
        private static XDocument LoadDocument(string fileName)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are rejected, so a file that declares one fails to load and throws.
            settings.ProhibitDtd = true;
            using (XmlReader reader = XmlReader.Create(fileName, settings))
            {
                return XDocument.Load(reader);
            }
        }
        /// <summary>
        /// Convert a XML element to job set
        /// </summary>
        /// <param name="elem">element includes a job set</param>
        /// <param name="dir">directory of the job set</param>
        /// <returns>jobset</returns>
        public static JobSet ToJobSet(this XElement elem, string dir)
        {
            if (elem == null) return null;

            JobSet jobset = new JobSet()
            {
                TestSets = new System.Collections.Generic.List<Section>()
            };

            XAttribute nameAttr = elem.Attribute(NameTag);
            if (nameAttr != null) jobset.Name = nameAttr.Value;

            XAttribute resultPathAttr = elem.Attribute(ResultPathTag);
            // An empty ResultPath attribute is treated the same as a missing one.
            if (resultPathAttr != null && resultPathAttr.Value != string.Empty)
            {
                DirectoryInfo dirInfo = new DirectoryInfo(dir);
                string rootDir = dirInfo.GetRootDirectory();
                string relativePath = resultPathAttr.Value;
                // The result path is resolved against the root folder of the job file's location,
                // not against the job file's own folder.
                jobset.ResultPath = System.IO.Path.Combine(rootDir, relativePath);
                jobset.RelativePath = relativePath;
            }
            else
            {
                jobset.ResultPath = string.Empty;
                jobset.RelativePath = string.Empty;

            }

            jobset.RootDirectory = dir;

            var testsets = elem.Elements(TestSetTag);
            foreach (var e in testsets)
            {
                jobset.TestSets.Add(e.ToTestSet(dir, jobset.ResultPath));
            }
            return jobset;
        }
        /// <summary>
        /// Get the root directory of the file element(when it is not in the card)
        /// </summary>
        /// <param name="dirInfo">directory to find the root directory</param>
        /// <returns>root directory</returns>
        public static string GetRootDirectory(this DirectoryInfo dirInfo)
        {
            char separate = System.IO.Path.DirectorySeparatorChar;
            string[] pathArr = dirInfo.FullName.Split(new char[] { separate });

            string rootDir = string.Empty;
            // Stops at the first non-empty segment; a first segment of "User" is joined with the
            // segment after it, so "\User\Data\x" gives "User\Data".
            for (int i = 0; i < pathArr.Length; i++)
            {
                if (!string.IsNullOrEmpty(pathArr[i]))
                {
                    rootDir = pathArr[i];
                    if (rootDir == @"User" && pathArr.Length > (i + 1))
                    {
                        if (pathArr[i + 1] != string.Empty)
                            rootDir = System.IO.Path.Combine(rootDir, pathArr[i + 1]);
                    }
                    // A drive segment such as "C:" gets a trailing "\" so that Path.Combine builds
                    // an absolute path.
                    if (rootDir.Contains(@":"))
                        rootDir += @"\";
                    break;
                }

            }
            return rootDir;
        }
        /// <summary>
        /// Convert a xml element to a testset
        /// </summary>
        /// <param name="elem">the element contains a test set</param>
        /// <param name="srcPath">source path of the test set</param>
        /// <param name="resultPath">result path of the test set</param>
        /// <returns>test set</returns>
        public static Section ToTestSet(this XElement elem, string srcPath, string resultPath)
        {
            if (elem == null) return null;

            Section testset = new Section()
            {
                Tests = new System.Collections.Generic.List<Test>()
            };

            XAttribute nameAttr = elem.Attribute(NameTag);
            if (nameAttr != null) testset.Name = nameAttr.Value;

            var tests = elem.Elements(TestFileTag);
            foreach (var e in tests)
            {
                testset.Tests.Add(e.ToTest(srcPath, resultPath));
            }
            return testset;
        }
        /// <summary>
        /// Convert a xml element to a Test
        /// </summary>
        /// <param name="elem">the xml element contains a test</param>
        /// <param name="srcPath">source path</param>
        /// <param name="resultPath">resultpath</param>
        /// <returns>a Test</returns>
        public static Test ToTest(this XElement elem, string srcPath, string resultPath)
        {
            if (elem == null) return null;

            Test test = new Test();

            XAttribute attr = elem.Attribute(TimeStampTag);
            if (attr != null)
            {
                // DateTime.Parse uses the current culture, and the value was written with ToString
                // in the current culture, so a change of culture between save and load can make
                // this fail.
                test.TimeStamp = DateTime.Parse(attr.Value);
                test.IsCompleted = true;
            }
            else
                test.IsCompleted = false;

            // The element text is the test name, with child text joined in.
            test.Name = elem.Value;
            test.FilePath = srcPath;
            test.ResultPath = resultPath;
            return test;
        }
        #endregion
        #endregion
    }
}
