/*
 * Final outcome of a load: Complete or Error.
 */
namespace pure.net.http
{
    public enum LoadStatus {
        Complete,
        Error
    }
}
