using Xunit;

// The tests talk to stand-in devices over loopback sockets and share static settings (the connection pool):
// they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
