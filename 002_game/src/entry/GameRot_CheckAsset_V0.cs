/*
 * Compares the asset database for ctx.vdata with the current AssetDB and sorts each file-asset
 * table's records into files to download and files already cached. Start reads the new database
 * and gives one cache_unit per table type to a ThreadSystem worker running parse_table. It then
 * polls the units each frame to drive the progress bar. Once every unit reports ok, Start merges
 * their lists into ctx for the later tasks, or sets error from the first unit with err.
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
    class GameRot_CheckAsset_V0 : GameRotateTask
    {
        internal override IEnumerator Start()
        {
            // A null result means this version's database could not be read, so the task fails
            // before any worker is started.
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
                // Each worker runs alongside this coroutine and writes only its own unit, so the
                // counters read below may still be changing.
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
                    // Starting at 1 keeps the division from being by zero, and each unit adds its
                    // default of 1 until its worker sets a real count. With totals 10, 20, 30 and
                    // done 5, 20, 30, progress is 55 / 61, about 0.90.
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
                    // The loop ends once every unit has set ok; a worker that throws still sets
                    // it and records its error.
                    if (cnt_ok >= units.Count) break;
                    yield return null;
                }

                yield return null;
            }

            // Only the first failing unit's message is kept, and ctx gets no lists in that case.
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
        /// Turns any exception into the unit's err text and sets ok in every case, which is what
        /// lets the polling loop in Start finish.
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
                    // Media files are looked up by their plain path without the hash suffix, are
                    // only marked Persistent when present, and never reach loads or rotates.
                    if (File.Exists(VerFile.cacheRoot + "/" + u.filePath))
                    {
                        u.storge = AssetStorge.Persistent;
                    }

                    continue;
                }

                // Other assets are stored as filePath.hashCode, so a hit means the new content is
                // already on disk.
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
                    // A missing file whose record says Resource is not downloaded; any other
                    // missing file goes to loads.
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
            /// True only when the current database has a record with this id and the same hashCode,
            /// the hashed file exists, and it is not the case of a Resource current database with a
            /// Persistent new record. r is then marked Persistent and skipped. Example: same hash,
            /// file present, current storage Cache gives true. Same hash with the file missing
            /// gives false, and the caller chooses between loading and skipping.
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
