/*
 * Decides for each file-asset table except MediaFile which assets of the database for ctx.vdata
 * need downloading and which are already cached under their new hash. Start gives one cache_unit
 * per type to a ThreadSystem worker and polls the units each frame, both for progress and for
 * errors. It stops at the first err it sees, or, once every unit is ok, stores the merged lists
 * and the new database in ctx.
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
    class GameRot_CheckAsset_V2 : GameRotateTask
    {
        internal override IEnumerator Start()
        {
            // A null database fails the task at once, before any worker starts.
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
                // Media tables get no unit at all, so none of their records are checked or queued.
                if (t == AssetType.MediaFile) continue;
                var u = new cache_unit
                {
                    type    = t,
                    current = AssetDB.instance,
                    next    = next_db,
                };
                units.Add(u);
                ThreadSystem.Run<cache_unit>(parse_table_guarded, u);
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
                    // Starting at 1 avoids a zero divisor, and each unit contributes 1 until its
                    // worker sets its real count. Two units with totals 8 and 12 and done 8 and 3
                    // give 11 / 21, about 0.52.
                    cnt_total = 1;
                    cnt_done  = 0;
                    foreach (var u in units)
                    {
                        cnt_total += u.cnt_total;
                        cnt_done += u.cnt_done;
                        if (u.ok) cnt_ok++;
                        // A worker that throws leaves ok false, so this check is what ends the
                        // wait for it. The yield break inside the using still disposes the bar.
                        if (u.err != null)
                        {
                            isDone = true;
                            error  = true;
                            errmsg = string.Format("check table [{0}] fail: {1}", u.type, u.err);
                            yield break;
                        }
                    }

                    progress = (float) cnt_done / cnt_total;
                    bar.SetProgress(cnt_done, cnt_total);
                    if (cnt_ok >= units.Count) break;
                    yield return null;
                }

                yield return null;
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
        /// Runs on a worker thread and sets ok only when every record has been checked. An
        /// exception skips that and leaves the failure to parse_table_guarded.
        /// </summary>
        static void parse_table(cache_unit cache)
        {
            var type  = cache.type;
            var sheet = cache.current.Sheet(type);
            var msheet = cache.next.Sheet(type);
            var units = msheet.ToArray<IFileAsset>();

            cache.cnt_total = units.Length;
            foreach (var u in units)
            {
                cache.cnt_done++;
                // Assets are cached as filePath.hashCode, so an existing file means the new
                // content is already present.
                var fp      = string.Format("{0}/{1}.{2}", VerFile.cacheRoot, u.filePath, u.hashCode);
                var file_ok = File.Exists(fp);

                var org = sheet.SelectOne<IFileAsset>(u.id);
                // Assets that ignore accepts are already current and need neither a move nor a
                // download.
                if (cache.ignore(u, org, file_ok)) continue;
                if (file_ok)
                {
                    u.storge = AssetStorge.Persistent;
                    cache.rotates.Add(u);
                }
                else
                {
                    // Missing files marked Resource are not downloaded; all other missing files go
                    // to loads.
                    if (u.storge == AssetStorge.Resource)
                    {
                        continue;
                    }

                    cache.loads.Add(u);
                }
            }

            cache.ok = true;
        }

        static void parse_table_guarded(cache_unit cache)
        {
            try
            {
                parse_table(cache);
            }
            catch (System.Exception e)
            {
                // Falls back to the exception type name when Message is null, so err is non-null
                // after any failure and the polling loop sees it.
                cache.err = e.Message ?? e.GetType().Name;
            }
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
            internal volatile string err;

            

            /// <summary>
            /// True only when the current database has the same id with the same hashCode, the
            /// hashed file exists, and it is not a Resource current database paired with a
            /// Persistent r. r is then marked Persistent and skipped. For example, an equal hash
            /// with the file missing returns false and leaves the choice to the caller.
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
