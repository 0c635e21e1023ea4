/*
 * Works out, table by table, which assets of the database named by ctx.vdata must be downloaded
 * and which are already in the cache under their new hash. A ThreadSystem worker runs parse_table
 * on one cache_unit per file-asset type while Start polls those units every frame for progress.
 * After all units set ok, Start either reports the first unit's err or stores the merged loads,
 * rotates and the new database in ctx.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using game.entry.prepare;
using game.ui;
using pure;
using pure.assetdb;
using pure.utils.debug;
using pure.utils.fileTools;
using pure.utils.task;

namespace game.entry
{
    class GameRot_CheckAsset_V1 : GameRotateTask
    {
        internal override IEnumerator Start()
        {
            // Without a readable database there is nothing to compare, so the task fails here and
            // no worker is started.
            var next_db = VerFile.ReadDB(ctx.vdata);
            if (next_db == null)
            {
                isDone = true;
                error  = true;
                errmsg = string.Format("read adb [{0}] fail", ctx.vdata);
                yield break;
            }

            var units = new List<cache_unit>();

            var types = AssetFactory.fileAssetTables;
            foreach (var t in types)
            {
                var u = new cache_unit
                {
                    type    = t,
                    current = AssetDB.instance,
                    next    = next_db,
                };
                units.Add(u);
                // The worker shares only this unit with the coroutine; the coroutine reads its
                // counters and flags while the worker still writes them.
                ThreadSystem.Run<cache_unit>(parse_table, u);
            }


            using (var bar = entity.GetLuaBar("sub_0", "Bar_RotateCheckAsset"))
            {
                bar.SetKeep(false);
                int cnt_total;
                int cnt_done;
                int cnt_ok;
                for (;;)
                {
                    cnt_ok    = 0;
                    // The sum begins at 1, so cnt_total is never zero, and units not yet started
                    // each count their default 1. With totals 4 and 6 and done 4 and 3, progress
                    // is 7 / 11, about 0.64.
                    cnt_total = 1;
                    cnt_done  = 0;
                    foreach (var u in units)
                    {
                        cnt_total += u.cnt_total;
                        cnt_done += u.cnt_done;
                        if (u.ok) cnt_ok++;
                    }

                    progress = (float) cnt_done / cnt_total;
                    bar.SetProgress(cnt_done, cnt_total);
                    // This waits for every worker's ok flag; a worker that fails still sets it and
                    // records its error.
                    if (cnt_ok >= units.Count) break;
                    yield return null;
                }

                yield return null;
            }

            // If several units failed, only the first one's message is reported, and ctx receives
            // no lists.
            foreach (var u in units)
            {
                if (u.err == null) continue;
                isDone = true;
                error  = true;
                errmsg = u.err;
                yield break;
            }

            isDone = true;
            var loads   = new List<IFileAsset>();
            var rotates = new List<IFileAsset>();
            foreach (var u in units)
            {
                loads.AddRange(u.loads);
                rotates.AddRange(u.rotates);
            }

            ctx.loadAssets   = loads;
            ctx.rotateAssets = rotates;
            ctx.nextDB       = next_db;
        }

        /// <summary>
        /// Catches any exception into err and always sets ok in finally, so a failed table still
        /// counts as finished for Start.
        /// </summary>
        static void parse_table(cache_unit cache)
        {
            try
            {
                parse_table_core(cache);
            }
            catch (System.Exception e)
            {
                cache.err = string.Format("check table [{0}] fail: {1}", cache.type, e.Message);
            }
            finally
            {
                cache.ok = true;
            }
        }

        static void parse_table_core(cache_unit cache)
        {
            var type  = cache.type;
            var sheet = cache.current.Sheet(type);
            var msheet = cache.next.Sheet(type);
            var units = msheet.ToArray<IFileAsset>();

            cache.cnt_total = units.Length;
            foreach (var u in units)
            {
                cache.cnt_done++;
                if (type == AssetType.MediaFile) //媒体文件不用检验 hashcode
                {
                    // Media files skip the hash check: they are tested under their plain path,
                    // marked Persistent if found, and are never queued.
                    if (File.Exists(VerFile.cacheRoot + "/" + u.filePath))
                    {
                        u.storge = AssetStorge.Persistent;
                    }

                    continue;
                }

                // Non-media files are cached as filePath.hashCode, so finding this path means the
                // new version is present.
                var fp      = string.Format("{0}/{1}.{2}", VerFile.cacheRoot, u.filePath, u.hashCode);
                var file_ok = File.Exists(fp);

                var org = sheet.SelectOne<IFileAsset>(u.id);
                if (cache.ignore(u, org, file_ok)) continue;
                if (file_ok)
                {
                    u.storge = AssetStorge.Persistent;
                    cache.rotates.Add(u);
                }
                else
                {
                    // A missing file whose record says Resource is left alone; other missing files
                    // are queued for download.
                    if (u.storge == AssetStorge.Resource)
                    {
                        continue;
                    }

                    cache.loads.Add(u);
                }
            }

            cache.ok = true;
        }

        class cache_unit
        {
            internal AssetType     type;
            internal AssetDB       current;
            internal AssetDB       next;
            internal readonly List<IFileAsset> loads     = new List<IFileAsset>();
            internal readonly List<IFileAsset> rotates     = new List<IFileAsset>();
            internal int cnt_done;
            internal int cnt_total = 1;
            internal bool ok;
            internal string err;

            

            /// <summary>
            /// Returns true only if the current database holds a record with this id and hashCode,
            /// the hashed file is on disk, and the current database is not Resource storage with r
            /// marked Persistent. In that case r becomes Persistent and goes to neither list. For
            /// example, a matching hash with the file present skips the asset. A matching hash with
            /// the file absent returns false.
            /// </summary>
            internal bool ignore(IFileAsset r, IFileAsset c, bool file_ok) //用于 是否忽略文件检测
            {
                if (c == null) return false;
                if (c.hashCode != r.hashCode) return false;
                if (current.storage == StoragePath.Resource && r.storge == AssetStorge.Persistent)
                {
                    return false;
                }
                
                if (file_ok)
                {
                    r.storge = AssetStorge.Persistent;
                }
                else
                {
                    return false;
                }

                return true;
            }
        }
    }
}
