/*
 * HTTP verbs for this client: GET and POST are the only members.
 */
namespace pure.net.http
{
    public enum HttpMethod
    {
        Get,
        Post,
    }
}
