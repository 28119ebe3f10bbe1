using Xunit;

// The engine stand-in is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
