using Xunit;

// Tests that drive frames share the engine stand-in's state, so test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
