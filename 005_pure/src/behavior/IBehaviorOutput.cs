namespace pure.behavior
{
    /// <summary>
    /// What a behaviour tree writes while it runs; each tree kind defines its own fields, the tree
    /// itself reads none.
    /// </summary>
    public interface IBehaviorOutput
    {
    }
}
