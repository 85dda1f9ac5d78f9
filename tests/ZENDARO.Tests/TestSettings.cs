using Xunit;

// Windows Forms under Mono is not thread-safe: test classes that open forms (and the native
// drawing beneath them) must not run at the same time, so the test classes run one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
