// libgdiplus and Windows Forms under Mono are not safe to drive from parallel test classes.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
