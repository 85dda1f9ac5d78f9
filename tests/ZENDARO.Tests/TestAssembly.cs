using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

// The tests open Windows Forms on Mono, whose X11 driver is not made for forms on several threads
// at once: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("ZENDARO.Tests.ProgramApplicationsLast", "ZENDARO.Tests")]

namespace ZENDARO.Tests
{
    /// <summary>
    /// The VNA application the program builds takes the core's channel 1 controllers and sweeps
    /// the instrument stand-in for the rest of the process, as it does in the program. The tests
    /// that build it are in the collection named here and run after the others, which make their
    /// own applications on those controllers or sweep the stand-in themselves. Before them run the
    /// tests that make a VNA application of their own on channel 1; after them the tests that make
    /// another instrument's VNA application there, which takes channel 1's controllers for good.
    /// </summary>
    public class ProgramApplicationsLast : ITestCollectionOrderer
    {
        public const string Collection = "The program's VNA application on channel 1";

        public const string Applications = "The tests' own VNA applications on channel 1";

        public const string Afterwards = "Another instrument's VNA application on channel 1";

        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName.EndsWith(Afterwards) ? 3 : c.DisplayName.EndsWith(Collection) ? 2 : c.DisplayName.EndsWith(Applications) ? 1 : 0);
        }
    }
}
