/*
 * Decides which asset version to rotate to and runs GameRotator with it. Three variants share one
 * body; RotateV2 adds a gate that ends the task when CompatibleTools.HotLoadAssets returns false.
 * A failure in fetching the remote version or in rotation is logged, and the task then waits
 * forever, so it never completes.
 */
using System.Collections;
using System.IO;
using game.entry.compatible;
using game.entry.utils;
using pure.assetdb;
using pure.utils.debug;

namespace game.entry.starter
{
    internal class BeginTask_RotateV0 : GameTask
    {
        internal override IEnumerator Start()
        {
            var freshInstall = false;
            var noHistory = false;
            // Without a saved version file this counts as a fresh install, and the AssetDB version
            // is used instead.
            if (!VerFile.Read(out VersionData vd))
            {
                freshInstall = true;
                vd = AssetDB.instance.version;
            }

            // The history directory is named from the chosen version, so on a fresh install it is
            // the directory of the AssetDB version.
            var historyDir = VerFile.cacheRoot + "/" + VerFile.GetName(vd);
            if (!Directory.Exists(historyDir)) noHistory = true;

            // Fast path: with a saved version whose history exists and whose version equals the
            // AssetDB one, e.g. 3 against 3, the version is made current, written back and no
            // rotation runs. A saved 3 against an AssetDB 4, or any fresh install, goes on to
            // rotation.
            if (!freshInstall && !noHistory && vd.version == AssetDB.instance.version.version)
            {
                VerFile.current = vd;
                VerFile.Write(vd);
                yield break;
            }

            // The target is replaced by the remote version only when no history directory exists;
            // otherwise the saved or AssetDB version is rotated to.
            if (noHistory)
            {
                var loader = new Loader_RemoteVersion();
                var e = loader.Start();
                while (e.MoveNext()) yield return null;

                if (loader.error)
                {
                    GlobalLogger.Error(loader.errmsg);
                    while (true) yield return null;
                }
                vd = loader.result;
            }

            var rotator = new GameRotator(vd);
            var r = rotator.Rotate();
            while (r.MoveNext()) yield return null;

            if (rotator.error)
            {
                GlobalLogger.Error(rotator.errmsg);
                while (true) yield return null;
            }
        }
    }

    /// <summary>
    /// Follows the same steps as BeginTask_RotateV0, with no gate.
    /// </summary>
    internal class BeginTask_RotateV1 : GameTask
    {
        internal override IEnumerator Start()
        {
            var freshInstall = false;
            var noHistory = false;
            if (!VerFile.Read(out VersionData vd))
            {
                freshInstall = true;
                vd = AssetDB.instance.version;
            }

            var historyDir = VerFile.cacheRoot + "/" + VerFile.GetName(vd);
            if (!Directory.Exists(historyDir)) noHistory = true;

            if (!freshInstall && !noHistory && vd.version == AssetDB.instance.version.version)
            {
                VerFile.current = vd;
                VerFile.Write(vd);
                yield break;
            }

            if (noHistory)
            {
                var loader = new Loader_RemoteVersion();
                var e = loader.Start();
                while (e.MoveNext()) yield return null;

                if (loader.error)
                {
                    GlobalLogger.Error(loader.errmsg);
                    while (true) yield return null;
                }
                vd = loader.result;
            }

            var rotator = new GameRotator(vd);
            var r = rotator.Rotate();
            while (r.MoveNext()) yield return null;

            if (rotator.error)
            {
                GlobalLogger.Error(rotator.errmsg);
                while (true) yield return null;
            }
        }
    }

    internal class BeginTask_RotateV2 : GameTask
    {
        internal override IEnumerator Start()
        {
            // When CompatibleTools.HotLoadAssets returns false, the version check and rotation are
            // skipped entirely.
            if (!CompatibleTools.HotLoadAssets()) yield break;

            var freshInstall = false;
            var noHistory = false;
            if (!VerFile.Read(out VersionData vd))
            {
                freshInstall = true;
                vd = AssetDB.instance.version;
            }

            var historyDir = VerFile.cacheRoot + "/" + VerFile.GetName(vd);
            if (!Directory.Exists(historyDir)) noHistory = true;

            if (!freshInstall && !noHistory && vd.version == AssetDB.instance.version.version)
            {
                VerFile.current = vd;
                VerFile.Write(vd);
                yield break;
            }

            if (noHistory)
            {
                var loader = new Loader_RemoteVersion();
                var e = loader.Start();
                while (e.MoveNext()) yield return null;

                if (loader.error)
                {
                    GlobalLogger.Error(loader.errmsg);
                    while (true) yield return null;
                }
                vd = loader.result;
            }

            var rotator = new GameRotator(vd);
            var r = rotator.Rotate();
            while (r.MoveNext()) yield return null;

            // As in the other variants, a rotation error leaves the task waiting forever.
            if (rotator.error)
            {
                GlobalLogger.Error(rotator.errmsg);
                while (true) yield return null;
            }
        }
    }
}
