using StandIns;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from the example's scene, loaded as the engine loads it (Awake and Start run).
public abstract class SceneTest
{
    protected readonly Scene s = Scene.Build();
    protected SceneTest() { Host.Step(); }
}
