// The game's code and the Unity stand-in keep static state (the player loop, Time, pools, managers):
// the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
