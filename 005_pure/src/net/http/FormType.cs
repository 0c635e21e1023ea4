/*
 * Request body formats; JSON is an alias with the same value as Json.
 */
namespace pure.net.http
{
    public enum FormType
    {
        WWW,
        Json,
        JSON = Json,
    }
}
