namespace pure.utils.memory
{
    /// <summary>
    /// The stream manager StreamManagerCenter holds. StreamManagerCenter.GetStream hands out a new
    /// MemoryStream on every call and asks nothing of the manager, so it has no members yet.
    /// </summary>
    public sealed class RecylableStreamManager
    {
    }
}
