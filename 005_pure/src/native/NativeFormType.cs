namespace pure.native
{
    /// <summary>
    /// Whether a native call only runs or returns a value.
    /// </summary>
    public enum NativeFormType
    {
        Call,

        Get,

        // a form that only runs (no reply)
        Cmd = Call,

        Wait = Call,

        // a form that waits for its reply
        Suspend = Get,
    }
}
