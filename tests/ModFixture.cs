using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the mod once per test run, as the host does: hooks are static events, so starting twice
// would run every hook twice.
public class ModFixture
{
    public ModFixture() => Host.Start();
}

[CollectionDefinition("mod")]
public class ModCollection : ICollectionFixture<ModFixture> { }
