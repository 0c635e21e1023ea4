/*
 * Login progress bars to choose between. LoginBar_Lua finds and activates a child of the game's
 * preloader and loads an ILuaBar script for it. It forwards init, error, progress with download
 * speed, and destroy events to that script. LoginBar_None ignores every call and is what
 * GameEntity.GetLuaBar returns when there is no preloader. LoginBar_Simple only activates its
 * child, sets its "bar" value from the loaded fraction and hides the child on dispose unless kept.
 */
using game.mediator.bar;
using game.ui;
using pure.net.http;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;

namespace game.entry
{

	public class LoginBar_Lua : UIRendererBase , System.IDisposable
	{
		ILuaBar _lua;
		Transform _root;

		bool _keep;
		/// <summary>
		/// Looks up path relative to go, activates what it finds and returns it. It returns null
		/// and changes nothing when go is missing or destroyed, or when nothing exists at path.
		/// </summary>
		static GameObject set_enable(GameObject go, string path, bool enabled)
		{
			if (!go)
				return null;

			var t = go.transform.Find (path);
			if (!t)
				return null;

			go = t.gameObject;
			GameObjectUtils.SetActive (go, enabled);
			return go;
		}

		protected override Transform renderRoot 
		{
			get { return _root; }
		}

		readonly pure.net.http.DownloadSpeed _speeder = new DownloadSpeed ();

		public LoginBar_Lua(GameEntity  game, string path, string lua)
		{
			var go = string.IsNullOrEmpty(path) ? null : set_enable (game.preloader, path, true);


            // With no child found, _root and _lua stay null, so later calls only update the speed
            // tracker.
            if (!go || go == null)
                return;

            _root = go.transform;
			lua = pure.lua.LuaManager.GetLuaKey (lua);

			// The name is first mapped through GetLuaKey; onInit fires only when Require returned
			// a script.
			_lua = game.luaState.Require<ILuaBar> (lua);

			if (_lua == null)
				return;
			_lua.onInit (this);
		}

		/// <summary>
		/// Returns this so it can be chained after construction; when true, Dispose leaves the
		/// child active.
		/// </summary>
		public LoginBar_Lua SetKeep(bool val)
		{
			_keep = val;
			return this;
		}

		public void ShowError(string err)
		{
			if (_lua != null)
				_lua.onError (this, err);
		}

		public void ShowErrorCode(int code)
		{
			if (_lua != null)
				_lua.onErrorCode (this, code);
		}

        public void SetProgress(float loaded, float total)
        {
			_speeder.Update (loaded, total);
			if (_lua != null) {
				_lua.onUpdate (this, loaded, total , _speeder.speed);
			}
        }

		public void DebugSetProgress(float loaded, float total)
	    {
			using (new pure.utils.task.TimeWatcher ("progress"))
			{
				_speeder.Update(loaded, total);
				        
				if (_lua != null)
					_lua.onUpdate(this, loaded, total, _speeder.speed);            
			}
	    }

		public void Dispose()
		{
			// onDestroy receives the bar before the script is disposed and dropped; a second
			// Dispose skips this block because _lua is null.
			if (_lua != null) {
				_lua.onDestroy (this);
				_lua.Dispose ();
				_lua = null;
			}

			if (_root && !_keep) {
				GameObjectUtils.SetActive(this.renderRoot.gameObject, false);
                _root = null;
            }
					
		}
	}

    /// <summary>
    /// Every member is an explicit interface implementation that does nothing; SetKeep returns the
    /// same object so chained calls still work.
    /// </summary>
    class LoginBar_None : ILoginBar
    {
        void System.IDisposable.Dispose()
        {
            
        }

        ILoginBar ILoginBar.SetKeep(bool val)
        {
            return this;
        }

        void ILoginBar.ShowError(string err)
        {
            
        }

        void ILoginBar.ShowErrorCode(int code)
        {
            
        }

        void ILoginBar.SetProgress(float loaded, float total)
        {
            
        }
    }

    class LoginBar_Simple : UIRendererBase, ILoginBar
    {
        ILuaBar _lua;
        Transform _root;

        bool _keep;
        static GameObject set_enable(GameObject go, string path, bool enabled)
        {
            if (!go)
                return null;

            var t = go.transform.Find(path);
            if (!t)
                return null;

            go = t.gameObject;
            GameObjectUtils.SetActive(go, enabled);
            return go;
        }

        protected override Transform renderRoot
        {
            get { return _root; }
        }

        /// <summary>
        /// No script is involved; _root stays null when path is empty or nothing is found, and
        /// Dispose then does nothing.
        /// </summary>
        internal LoginBar_Simple(GameEntity game, string path)
        {
            var go = string.IsNullOrEmpty(path) ? null : set_enable(game.preloader, path, true);


            if (!go || go == null)
                return;

            _root = go.transform;
        }

        void System.IDisposable.Dispose()
        {
            // Reached only through the interface, because the implementation is explicit.
            if (_root && !_keep)
            {
                GameObjectUtils.SetActive(this.renderRoot.gameObject, false);
                _root = null;
            }
        }

        ILoginBar ILoginBar.SetKeep(bool val)
        {
            _keep = val;
            return this;
        }

        void ILoginBar.SetProgress(float loaded, float total)
        {
            // Passes the loaded fraction to the "bar" entry; for example, 30 of 120 gives 0.25.
            SetValue("bar", loaded / total);
        }

        void ILoginBar.ShowError(string err)
        {
            
        }

        void ILoginBar.ShowErrorCode(int code)
        {
            
        }
    }
}
