/*
 * Drives a loading bar whose behaviour lives in an ILuaBar. The constructor activates a child of
 * game.preloader found by path and hands this bar to the Lua side. Later progress, error and
 * dispose calls are forwarded to that bar, with a measured download speed added to progress
 * updates. When the child or the Lua bar is missing, the forwarding calls do nothing.
 */
using game.central;
using game.mediator.bar;
using game.ui;
using pure;
using pure.net.http;
using pure.utils.memory;
using UnityEngine;

namespace game.entry
{
    public class LoginBar_XLua : UIRendererBase, ILoginBar
    {
        private ILuaBar _lua;
        private Transform _root;
        private DownloadSpeed _speeder = new DownloadSpeed();
        private bool _keep;

        /// <summary>
        /// Returns null when go is missing or has no child at path; otherwise it sets the child
        /// active or inactive and returns it.
        /// </summary>
        private static GameObject set_enable(GameObject go, string path, bool enabled)
        {
            if (!go) return null;
            var t = go.transform.Find(path);
            if (!t) return null;
            go = t.gameObject;
            GameObjectUtils.SetActive(go, enabled);
            return go;
        }

        public LoginBar_XLua(GameEntity game, string path, ILuaBar b)
        {
            var go = string.IsNullOrEmpty(path) ? null : set_enable(game.preloader, path, true);

            // Without a found child, both _root and _lua stay null, so every later Lua call is
            // skipped.
            if (!go || go == null) return;
            _root = go.transform;
            _lua = b;
            if (_lua == null) return;
            _lua.onInit(this);
        }

        public ILoginBar SetKeep(bool val)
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
            // The speed is updated even with no Lua bar, so _speeder follows every call.
            _speeder.Update(loaded, total);
            if (_lua != null)
            {
                _lua.onUpdate(this, loaded, total, _speeder.speed);
            }
        }

        public void DebugSetProgress(float loaded, float total)
        {
            // Same as SetProgress but timed under the label "progress".
            using (new pure.utils.task.TimeWatcher("progress"))
            {
                _speeder.Update(loaded, total);
                if (_lua != null) _lua.onUpdate(this, loaded, total, _speeder.speed);
            }
        }

        public void Dispose()
        {
            if (_lua != null)
            {
                _lua.onDestroy(this);
                _lua.Dispose();
                _lua = null;
            }

            // A bar set to keep stays visible after disposal; otherwise its root object is
            // deactivated.
            if (_root && !_keep)
            {
                GameObjectUtils.SetActive(renderRoot.gameObject, false);
                _root = null;
            }
        }

        protected override Transform renderRoot
        {
            get { return _root; }
        }
    }
}
