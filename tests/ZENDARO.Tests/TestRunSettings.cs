using Xunit;

// The tests draw through libgdiplus, which is not safe for drawing from several threads at
// once (the test host crashed in GdipGetImageGraphicsContext when test classes ran in
// parallel), so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
