/*
 * Two values that say whether the client or the server holds operate authority.
 */
namespace game.ai.client
{
    public enum OperateAuthority
    {
        Client,
        Server,
    }
}
