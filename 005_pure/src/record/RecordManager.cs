/*
 * Keeps per-account save data (account blobs, records and scenes) in an in-memory database of
 * three id-keyed sheets, saves that database's index to one file per account, and queues changed
 * entries for upload to a server. Start must run first: it sets the server state and registers the
 * ticker, and SetAccount then switches accounts and reloads the index from disk. On every
 * main-thread tick RecTaskManager saves the index if it is dirty. When the server is usable and
 * enough time has passed, it runs background work that collects entries whose local version is
 * ahead of the server's and starts an upload. Sheets lock their dictionaries because that
 * selection runs off the main thread.
 */
using System;
using System.Collections.Generic;
using pure.refactor.serialize;
using pure.utils.fileTools;
using pure.utils.task;
using pure.ticker;
using pure.utils.memory;
using XLua;
using pure.utils.debug;
using pure.lua;

namespace pure.record
{
    [LuaCallCSharp, LuaNameSpace]
    public static class RecordManager
    {
        internal static String SERVER_URL { get; private set; }
        internal static bool   serverWorking { get; private set; }
        internal static long   accountId { get; private set; }
        /// <summary>
        /// The single database is shared by the facade and the task manager, which is built with
        /// this same instance.
        /// </summary>
        internal static readonly RecordDB dbase   = new RecordDB();
        internal static readonly RecTaskManager tasks = new RecTaskManager(dbase);

        [BlackList]
        public static void Start(int code, string uri)
        {
            SERVER_URL    = uri;
            // Both conditions are required, so Start(1, "") or Start(0, uri) leaves uploads and
            // server loading switched off.
            serverWorking = code == 1 && !string.IsNullOrEmpty(uri);
            tasks.Start();
        }
        [LuaNameSpace]
        public static void SetAccount(long id)
        {
            // Only a different id reloads; repeating the current id keeps the in-memory sheets.
            // The id must be assigned before ReadCache, because ReadCache builds its file path
            // from accountId.
            if(accountId != id){
                accountId = id;
                dbase.ReadCache();
            }
        }
        [LuaNameSpace]
        public static void WriteAccount(long account, byte[] buffer, int protoVer) {
            RecVO_Account vo = dbase.SelectOne<RecVO_Account>(RecType.Account, account);
            // The first write for an account id creates its entry, and Add marks the database
            // dirty so the next tick saves the index.
            if(vo == null)
            {
                vo = new RecVO_Account(){ id = account };
                dbase.GetSheet(RecType.Account).Add(vo);
            }
            vo.WriteFile(buffer, protoVer);
        }
        [LuaNameSpace]
        public static byte[] ReadAccount(long account, out int ver)
        {
            RecVO_Account vo = dbase.SelectOne<RecVO_Account>(RecType.Account, account);
            if(vo == null)
            {
                GlobalLogger.Error(string.Format("account {0:X} lost", account));
                // A version of -1 together with RecordVO.ZERO tells the caller that nothing could
                // be read.
                ver = -1;
                return RecordVO.ZERO;
            }
            if(vo.disposed){
                GlobalLogger.Error(string.Format("account {0:X} file delete", account));
                ver = -1;
                return RecordVO.ZERO;
            }
            return vo.ReadFile(out ver);
        }
        [LuaNameSpace]
        public static bool AccountExsit(long account)
        {
            RecVO_Account vo = dbase.SelectOne<RecVO_Account>(RecType.Account, account);
            // Deleted entries stay in their sheet flagged as disposed, so existence needs both
            // tests.
            return vo != null && !vo.disposed;
        }
        [LuaNameSpace]
        public static void LoadAccount(long account, bool recrusive, LuaFunction callback) {
            // Without a usable server the callback is invoked at once with three ones and
            // disposed; otherwise it is handed to the RecordLoader.
            if(!serverWorking){
                if(callback != null){
                    callback.Action<int, int, int>(1, 1, 1);
                    callback.Dispose();
                }
                return;
            }
            new RecordLoader(account, callback).Start();
        }
        [LuaNameSpace]
        public static void WriteRecord(long account, long recId, byte[] buf, int protoVer) {
            RecVO_Record rec = dbase.SelectOne<RecVO_Record>(RecType.Record, recId);
            // Record ids are looked up without the account, so one record sheet serves every
            // account; a new record is bound to the caller's account.
            if(rec == null){
                rec = new RecVO_Record(){ id = recId, accountId = account };
                dbase.GetSheet(RecType.Record).Add(rec);
            }else{
                // An existing record is written only when its owner check passes; otherwise the
                // write is silently dropped.
                if(!rec.Assert(account))
                    return;
            }
            rec.WriteFile(buf, protoVer);
        }
        [LuaNameSpace]
        public static byte[] ReadRecord(long account, long rec, out int ver) {
            RecVO_Record record = dbase.SelectOne<RecVO_Record>(RecType.Record, rec);
            if(record == null)
            {
                GlobalLogger.Error(string.Format("record {0:X} lost", rec));
                ver = -1;
                return RecordVO.ZERO;
            }
            if(record.disposed){
                GlobalLogger.Error(string.Format("record {0:X} file delete", rec));
                ver = -1;
                return RecordVO.ZERO;
            }
            // The ownership check comes after the lost and deleted checks, which log; a failed
            // check here returns empty data without logging.
            if(!record.Assert(account)) {
                ver = -1;
                return RecordVO.ZERO;
            }
            return record.ReadFile(out ver);
        }

        [LuaNameSpace]
        public static void DeleteRecord(long account, long rec) {
            RecVO_Record record = dbase.SelectOne<RecVO_Record>(RecType.Record, rec);
            if(record == null){
                GlobalLogger.Error(string.Format("record {0:X} lost", rec));
                return;
            }
            if(!record.Assert(account))
                return;
            // Delete does not remove the entry from the sheet, which is why the read and exist
            // paths test disposed.
            record.Delete();        
        }

        [LuaNameSpace]
        public static void CopyRecord(long account, long srcId, long dstId)
        {
            RecVO_Record record = dbase.SelectOne<RecVO_Record>(RecType.Record, srcId);
            if(record == null){
                GlobalLogger.Error(string.Format("record {0:X} lost", srcId));
                return;
            }
            if(record.disposed){
                GlobalLogger.Error(string.Format("record {0:X} lost", srcId));
                return;
            }
            // The destination id is passed straight to CopyTo; this method does no lookup of
            // dstId.
            record.CopyTo(dstId);
        }

        [LuaNameSpace]
        public static bool RecordExist(long account, long recId)
        {
            RecVO_Record rec = dbase.SelectOne<RecVO_Record>(RecType.Record, recId);
            // A record owned by another account counts as absent.
            return rec != null && !rec.disposed && rec.accountId == account;
        }

        [LuaNameSpace]
        public static void WriteScene(long account, long rec, long scene, byte[] buf, int protoVer) {
            RecVO_Scene rec_scene = dbase.SelectOne<RecVO_Scene>(RecType.Scene, scene);
            if(rec_scene == null){
                // A new scene remembers both its record and its account, and later writes must
                // match both through Assert(account, rec).
                rec_scene = new RecVO_Scene(){ id = scene, recordId = rec, accountId = account };
                dbase.GetSheet(RecType.Scene).Add(rec_scene);
            }else{
                if(!rec_scene.Assert(account, rec))
                    return;
            }
            rec_scene.WriteFile(buf, protoVer);
        }
        [LuaNameSpace]
        public static byte[] ReadScene(long account, long rec, long scene, out int ver) {
            RecVO_Scene rec_scene = dbase.SelectOne<RecVO_Scene>(RecType.Scene, scene);
            if(rec_scene == null)
            {
                GlobalLogger.Error(string.Format("scene {0:X} lost", rec));
                ver = -1;
                return RecordVO.ZERO;
            }
            if(rec_scene.disposed){
                GlobalLogger.Error(string.Format("scene {0:X} file delete", rec));
                ver = -1;
                return RecordVO.ZERO;
            }
            if(!rec_scene.Assert(account, rec)) {
                ver = -1;
                return RecordVO.ZERO;
            }
            return rec_scene.ReadFile(out ver);
        }

        [LuaNameSpace]
        public static void DeleteScene(long account, long rec, long scene) {
            RecVO_Scene rec_scene = dbase.SelectOne<RecVO_Scene>(RecType.Scene, scene);
            if(rec_scene == null){
                GlobalLogger.Error(string.Format("record {0:X} lost", rec));
                return;
            }
            if(!rec_scene.Assert(account, rec))
                return;
            rec_scene.Delete();        
        }

        [LuaNameSpace]
        public static bool SceneExist(long account, long rec, long scene)
        {
            RecVO_Scene sce = dbase.SelectOne<RecVO_Scene>(RecType.Scene, scene);
            // A scene exists only for the exact account and record pair it was created under.
            return sce != null && !sce.disposed && sce.accountId == account && sce.recordId == rec;
        }

        [LuaNameSpace]
        public static void Quit() {
            UnityEngine.Application.Quit();
        }
    }

    /// <summary>
    /// Runs from the main-thread ticker, saving the index and scheduling background upload
    /// selection.
    /// </summary>
    internal class RecTaskManager : ITicker {
        internal RecTaskManager(RecordDB db)
        {
            _dbase = db;
        }
        private readonly RecordDB _dbase;
        internal void Start()
        {
            GameTicker.mainThreadTicker.Add(this);
        }

        private bool _working;
        private double _time;
        /// <summary>
        /// Minimum gap between upload passes, in the same units as the now value given to Tick.
        /// </summary>
        private float _interval = 5f;

        void ITicker.Tick(double now)
        {
            // While background work is running, the whole tick is skipped, including the index
            // save.
            if(_working)
                return;
            // The index is saved even when the server is off; WriteCache returns at once if
            // nothing changed.
            _dbase.WriteCache();
            if(!RecordManager.serverWorking)
                return;
            // With _time at 0, a tick at now 3 waits; a tick at 5.2 runs work and sets _time to
            // 5.2, so the next pass needs now of at least 10.2.
            if(now - _time < _interval)
                return;
            _time = now;
            ThreadSystem.Run(work);
        }

        /// <summary>
        /// For example, localVer 3 with serverVer 2 is picked, while equal versions or a deleted
        /// entry are not.
        /// </summary>
        private static bool pick_upload(RecordVO vo) {
            if(vo.disposed)
                return false;
            return vo.localVer > vo.serverVer;
        }
        private void work()
        {
            // The flag is set inside the work itself and cleared in finally, so an exception still
            // lets later ticks run.
            _working = true;
            try {
                using(RecycleListVO<RecordVO> res = new RecycleListVO<RecordVO>()) {
                    // The predicate is applied across all three sheets, and the results are
                    // gathered into the pooled list.
                    _dbase.SelectList<RecordVO>(pick_upload, res.list);
                    if(res.list.Count > 0) {
                        RecTask_Upload upload = new RecTask_Upload(res.list, _dbase);
                        upload.Start();
                    }
                }
            }finally {
                _working = false;
            }
        }
    }

    /// <summary>
    /// Holds one sheet per RecType and a dirty flag that decides whether the index file must be
    /// rewritten.
    /// </summary>
    internal sealed class RecordDB {
        private readonly RecordSheet[] _sheets;
        public bool dirty { get; private set; }
        public void MarkDirty() {
            dirty = true;
        }
        internal RecordDB()
        {
            // GetSheet indexes this array by the numeric RecType, so each sheet's position must
            // equal its type's value.
            _sheets = new RecordSheet[]{
                new RecordSheet(this, RecType.Account),
                new RecordSheet(this, RecType.Record),
                new RecordSheet(this, RecType.Scene)
            };
        }
        internal RecordSheet GetSheet(RecType sheet) {
            return _sheets[(int)sheet];
        }

        internal T SelectOne<T>(RecType sheet, long id) where T : class
        {
            return GetSheet(sheet).SelectOne<T>(id);
        }
        internal void SelectList<T>(Predicate<T> predicate, IList<T> to) where T : class
        {
            for(int i = 0; i < this._sheets.Length; i++) {
                this._sheets[i].SelectList<T>(predicate, to);
            }
        }

        /// <summary>
        /// Guards only WriteCache, so a background save cannot interleave with a tick's save.
        /// </summary>
        private readonly object _locker = new object();
        internal void Clear()
        {
            for(int i = 0; i < _sheets.Length; i++) {
               _sheets[i].Clear();
            }
            dirty = true;
        }

        private static void assert(RecordVO vo)
        {
            vo.Assert();
        }

        internal void ReadCache()
        {
            Clear();
            // Clearing marks the database dirty; that is reset here, so a missing file leaves it
            // clean. Each Add during decoding marks it dirty again, so a loaded index is rewritten
            // on the next tick.
            dirty = false;
            long acc = RecordManager.accountId;
            byte[] buf;
            // The path is the persistent save folder plus the account id in hex, for example
            // account 255 gives FF/db.bin.
            if(!FileTools.ReadFile(FileTools.persistentSavePath + acc.ToString("X")+ "/db.bin", out buf))
            {
                return;
            }
            ByteReader reader = new ByteReader(buf);
            // The file is read as a run of entries, each a short type tag followed by that type's
            // encoded data, until no bytes remain.
            while(reader.ByteAvailable()){
                RecType type = ( RecType )reader.ReadShort();
                RecordVO vo = RecordVO.Instantiate(type);
                vo.Decode(reader);
                GetSheet(type).Add(vo);
            }
            // Every entry is checked only after all sheets are filled.
            for(int i = 0; i < _sheets.Length; i++) {
               _sheets[i].ForEach<RecordVO>(assert);
            }

        }
        internal void WriteCache()
        {
            lock(_locker){
                if(!dirty)
                {
                    return;
                }
                // The flag is cleared under the lock before writing, so a change made during the
                // write marks it dirty again for the next save.
                dirty = false;
                using(ByteArray write = new ByteArray()){

                    for(int i = 0; i < _sheets.Length; i++) {
                        _sheets[i].WriteIndexer(write);
                    }
                    var acc = RecordManager.accountId;
                    FileTools.WriteFile(FileTools.persistentSavePath + acc.ToString("X")+ "/db.bin", write.ToBuffer());
                }
            }
        }
    }

    /// <summary>
    /// One id-keyed table of entries of a single RecType, which marks its database dirty when
    /// changed.
    /// </summary>
    internal class RecordSheet {
        internal RecordSheet(RecordDB db, RecType n) {
            _type = n; 
            _dbase = db;
        }
        private readonly RecType _type;
        private readonly RecordDB _dbase;

        internal void Add(RecordVO vo)
        {
            lock(_map){
                // On a duplicate id the first entry is kept, the conflict is logged and the
                // database is not marked dirty.
                if(_map.ContainsKey(vo.id)) {
                    GlobalLogger.Log(string.Format("{0:X} {1} id conflict", vo.id, vo));
                    return;
                }
                _map.Add(vo.id, vo);
                _dbase.MarkDirty();
            }
        }
        internal void Clear()
        {
            lock(_map){
                _map.Clear();
                _dbase.MarkDirty();
            }
        }
        internal RecordVO SelectOne(long id)
        {
            lock(_map){
                RecordVO o;
                if(_map.TryGetValue(id, out o))
                {
                    return o;
                }
                return null;
            }
        }
        internal T SelectOne<T>(long id) where T : class
        {
            // A stored entry of a different class yields null, the same result as a missing id.
            return SelectOne(id) as T;
        }
        internal void SelectList<T>(Predicate<T> predicate, IList<T> to) where T : class
        {
            lock(_map){
                foreach(var kv in _map) {
                    // Entries that are not of type T are skipped before the predicate runs.
                    T p = kv.Value as T;
                    if(p != null && predicate(p)) {
                        to.Add(p);
                    }
                }
            }
        }
        /// <summary>
        /// The dictionary is also the lock object for every method of the sheet.
        /// </summary>
        private readonly Dictionary<long, RecordVO> _map = new Dictionary<long, RecordVO>();
        internal void WriteIndexer(ByteArray write)
        {
            lock(_map){
                foreach(var kv in _map) {
                    kv.Value.WriteIndexer(write);
                }
            }
        }
        internal void ForEach<T>(Action<T> call) where T : class
        {
            lock(_map){
                foreach(var kv in _map) {
                    T p = kv.Value as T;
                    if(p != null) {
                        call(p);
                    }
                }
            }

        }

    }
}
