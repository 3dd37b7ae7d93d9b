using Xunit;

// The programs share the broker's queues: one test class at a time, so no program of another class
// takes its messages.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
