// The window tests answer the dialogs they open by looking at the open forms: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
