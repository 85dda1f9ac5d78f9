using Xunit;

// The tests open Windows Forms on Mono, whose X11 driver is not made for forms on several threads
// at once: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
