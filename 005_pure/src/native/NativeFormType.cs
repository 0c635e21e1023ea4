namespace pure.native
{
    /// <summary>
    /// Whether a native call only runs or returns a value.
    /// </summary>
    public enum NativeFormType
    {
        Call,

        Get
    }
}
