using Xunit;

// The game, the pad and Xbox LIVE stand-ins and the console are process-wide: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
