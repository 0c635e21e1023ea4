/*
 * Loads the Lua meta asset once and reports when it is done. Start builds a LuaReader_Game, which
 * runs a coroutine that waits one frame and scans the AssetDB Lua sheet for the entry whose file
 * ends with Asset_Lua.metaFile. It reads that entry and hands it to LuaManager.metaFile. It then
 * calls on_read, which sets isDone and fires the caller's callback.
 */
using System;
using UnityEngine;

namespace pure.lua
{
    class LuaReader
    {
        public bool isDone { get; private set; }
        Action _callBack;
        ILuaReader _reader;

        static ILuaReader get_reader()
        {
            return new LuaReader_Game();
        }

        public LuaReader(Action callback)
        {
            _callBack = callback;
        }

        public LuaReader() : this(null)
        {
        }

        /// <summary>
        /// Must run before progress is read, because _reader is only created here.
        /// </summary>
        public void Start()
        {
            _reader = get_reader();
            _reader.ReadFile(on_read);
        }

        public float progress
        {
            get { return _reader.progress; }
        }

        /// <summary>
        /// Clearing _callBack after the call keeps a repeated completion from invoking the caller's
        /// callback a second time.
        /// </summary>
        private void on_read()
        {
            isDone = true;
            if (_callBack != null)
            {
                _callBack();
                _callBack = null;
            }
        }
        
        #region for game

        class LuaReader_Game : ILuaReader
        {
            Action _callback;
            bool _done;

            void ILuaReader.ReadFile(Action onComplete)
            {
                
                _callback = onComplete;
                utils.task.CoroutineTask.StartCoroutine(process());
            }

            bool isDone
            {
                set { _done = value; }
            }

            /// <summary>
            /// Always reports 0, so this reader gives no partial progress.
            /// </summary>
            public float progress
            {
                get { return 0; }
            }

            System.Collections.IEnumerator process()
            {
                // Waits one frame before touching AssetDB.
                yield return null;

                assetdb.AssetDB ib = assetdb.AssetDB.instance;
                assetdb.Asset_Lua meta = null;
                // If several entries match, the last one visited is kept.
                ib.Sheet(assetdb.AssetType.Lua).ForEach<assetdb.Asset_Lua>(o =>
                    {
                        if (o.file.EndsWith(assetdb.Asset_Lua.metaFile))
                        {
                            meta = o;
                        }
                    });

                if (meta == null)
                {
                    // The throw ends the coroutine before the callback, so on_read never runs and
                    // isDone stays false.
                    throw new Exception("meta.b lost");
                }

                meta.Read();

                LuaManager.metaFile = meta;

                isDone = true;
                if (_callback != null)
                {
                    _callback();
                }
            }
        }

        #endregion
    }
}
