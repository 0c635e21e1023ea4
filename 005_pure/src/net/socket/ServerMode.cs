namespace pure.net.socket
{
    /// <summary>
    /// Whether the socket layer runs standalone or as a server.
    /// </summary>
    public enum ServerMode
    {
        Standalone,
        Server
    }
}
