using Xunit;

// The tests share the static Settings and show forms under Mono: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
