namespace pure.net.http
{
    /// <summary>
    /// Values of a loader's errno.
    /// </summary>
    public static class LoadErrorno
    {
        public const int Done = 0;
    }
}
