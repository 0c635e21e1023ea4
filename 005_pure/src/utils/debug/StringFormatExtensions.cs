namespace pure.utils.debug
{
    public static class StringFormatExtensions
    {
        /// <summary>string.Format with the string as the format: "{0} lost".f(name).</summary>
        public static string f(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
