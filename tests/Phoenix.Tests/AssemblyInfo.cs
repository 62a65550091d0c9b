using Xunit;

// Parallel WinForms tests crash Mono: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
