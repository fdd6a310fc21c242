using Xunit;

// The network tests share fixed loopback ports, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
