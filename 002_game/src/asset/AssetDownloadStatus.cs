/*
 * Internal two-state download status: Idle is 0 and Complete is 1.
 */
namespace game.asset
{
    internal enum AssetDownloadStatus
    {
        Idle,
        Complete
    }
}
