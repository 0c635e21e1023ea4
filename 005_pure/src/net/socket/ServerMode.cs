namespace pure.net.socket
{
    /// <summary>
    /// Whether the socket layer runs standalone or as a server.
    /// </summary>
    public enum ServerMode
    {
        Standalone,
        Server,
        // no socket at all: messages are dropped
        None,
        Off = None,
    }
}
