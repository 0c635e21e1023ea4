/*
 * Static access point for app-wide values: a fixed Android ABI constant, the asset database's load
 * queue and one shared game entity.
 */
using game.entry;
using pure.assetdb;
using pure.net.http;
using pure.utils.mathTools;

namespace game.central
{
    public static class AppCenter
    {
        public const AppAbi ABI = AppAbi.Android;

        /// <summary>
        /// Forwards to AssetDB.loader on every read, so it always yields whatever queue the asset
        /// database holds at that moment.
        /// </summary>
        public static LoadQueue loader { get { return AssetDB.loader; } }

        public static GameEntity entity;
    }
}
