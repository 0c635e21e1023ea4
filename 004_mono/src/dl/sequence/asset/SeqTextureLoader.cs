/*
 * Loads one texture at a time on a host component's coroutines. A new path stops any load in
 * progress, clears the texture and starts loading; loadCallback fires when the load ends. Set must
 * supply the host before a non-empty path arrives.
 */
using System;
using System.Collections;
using pure.assetdb;
using UnityEngine;

namespace dl.sequence.asset
{
    public class SeqTextureLoader
    {
        public Action loadCallback;

        private MonoBehaviour _render;
        private Coroutine _loading;
        private string _file;
        
        public Texture2D texture { get; private set; }

        public void Set(MonoBehaviour c)
        {
            _render = c;
        }
        
        /// <summary>
        /// The same path again does nothing; an empty path, as Clear passes, only stops and clears.
        /// </summary>
        public void SetFile(string f)
        {
            if (_file == f)
                return;
            stop_load();
            _file = f;
            texture = null;
            if (!string.IsNullOrEmpty(_file))
                _loading = _render.StartCoroutine(loading_process());
        }

        public void Clear()
        {
            SetFile(string.Empty);
        }
        
        IEnumerator loading_process()
        {
            var req = AssetUtils.Load<Texture>(_file);
            while (!req.isDone)
                yield return null;
            // An asset that is not a Texture2D leaves texture null, yet the callback still fires.
            texture = req.asset as Texture2D;
            loadCallback?.Invoke();
        }

        void stop_load()
        {
            if (_loading != null)
                _render.StopCoroutine(_loading);
            _loading = null;
        }
    }
}
