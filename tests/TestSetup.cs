using Xunit;

// The tests share one process-wide catalog and one registry: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
