/*
 * A login-screen progress bar whose look is scripted in Lua. The constructor finds the child at
 * path under the game's preloader, activates it and loads an ILuaBar chunk for it. If either step
 * fails, the bar stays inert and its calls reach no script. Progress goes through a DownloadSpeed
 * tracker so the script gets a speed along with loaded and total. Dispose lets the script tear
 * down, then hides the child unless SetKeep(true) was called.
 */
using System;
using game.mediator.bar;
using game.ui;
using pure.lua;
using pure.net.http;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;

namespace game.entry
{
    public class LoginBar : UIRendererBase, IDisposable
    {
        private ILuaBar _lua;

        private DownloadSpeed _speeder = new DownloadSpeed();
        private Transform _root;
        private bool _keep;

        private static GameObject set_enable(GameObject go, string path, bool enabled)
        {
            if (!go) return null;
            var t = go.transform.Find(path);
            if (!t) return null;
            go = t.gameObject;
            GameObjectUtils.SetActive(go, enabled);
            return go;
        }

        protected override Transform renderRoot {
            get { return _root; }
        }

        public LoginBar(GameEntity game, string path, string lua)
        {
            var root = string.IsNullOrEmpty(path) ? null : set_enable(game.preloader, path, true);
            // This rejects both a real null and a destroyed Unity object; on failure _root and
            // _lua stay null.
            if (!root || root == null)
                return;
            _root = root.transform;
            lua = LuaManager.GetLuaKey(lua);
            _lua = game.luaState.Require<ILuaBar>(lua, "chunk", null);
            // A null script leaves _lua null; every later method checks this before calling into
            // Lua.
            if (_lua == null)
                return;
            _lua.onInit(this);
        }

        public LoginBar SetKeep(bool val)
        {
            _keep = val;
            return this;
        }

        public void ShowError(string err)
        {
            if (_lua != null) _lua.onError(this, err);
        }

        public void ShowErrorCode(int code)
        {
            if (_lua != null) _lua.onErrorCode(this, code);
        }

        public void SetProgress(float loaded, float total)
        {
            // The tracker is updated before the null check, so it samples every call whether or
            // not a script is attached.
            _speeder.Update(loaded, total);
            if (_lua != null) _lua.onUpdate(this, loaded, total, _speeder.speed);
        }

        public void DebugSetProgress(float loaded, float total)
        {
            // This does the same work as SetProgress, timed by a TimeWatcher labelled "progress".
            using (new TimeWatcher("progress")) {
                _speeder.Update(loaded, total);
                if (_lua != null) _lua.onUpdate(this, loaded, total, _speeder.speed);
            }
        }

        public void Dispose()
        {
            if (_lua != null) {
                _lua.onDestroy(this);
                _lua.Dispose();
                _lua = null;
            }
            // The script is released before the root is touched; with _keep set, the child stays
            // active and _root stays assigned.
            if (_root && !_keep) {
                GameObjectUtils.SetActive(renderRoot.gameObject, false);
                _root = null;
            }
        }
    }
}
