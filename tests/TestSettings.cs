using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

// Tests that drive frames share the engine stand-in's state, so test classes run one at a time,
// always in the same order: the game's random numbers come from one seeded generator.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("ByName", "Game.Tests")]

public class ByName : ITestCollectionOrderer
{
    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
    {
        return testCollections.OrderBy(c => c.DisplayName, System.StringComparer.Ordinal);
    }
}
