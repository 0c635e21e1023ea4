/*
 * Boots the game and keeps its per-frame clock. There are two boot paths, and both first register
 * the entity with the main-thread ticker through init_system. Initialize sets legacy mode and
 * hands off to LoginMachineReader. The Start coroutine sets version-rotate mode, reads the AOT
 * version, runs GameHotloader when that version is 0, and then runs VersionStarter.
 * VersionReloader and VersionStarter step nested enumerators by hand; VersionReloader stalls
 * forever on a failed step, while VersionStarter only logs.
 */
using System;
using System.Collections;
using game.ai.entity;
using game.entry.prepare;
using game.mediator;
using game.mono.data;
using game.mono.mono;
using game.ui;
using pure;
using pure.assetdb;
using pure.entity;
using pure.entity.core;
using pure.lang;
using pure.lua;
using pure.net.http;
using pure.stateMachine.core;
using pure.ticker;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;
namespace game.entry
{
	public class GameEntity : ComplexEntity
	{
		public static Action onVerionRotateCb;
		public GameObject root;
		/// <summary>
		/// Loading-screen object that the login bars are built from; every preloader method below
		/// treats a missing or destroyed object as a no-op or a fallback.
		/// </summary>
		public GameObject preloader;
        public GameObject enterLogo;
        public string loginAsset;
		public string loginCpx;
		public string configFile;
        /// <summary>
        /// Lua environment that GetLuaBar loads bar scripts from; it must be set before GetLuaBar
        /// is called with a script name.
        /// </summary>
        public XLua.LuaEnv luaState;

		public GameInitMode mode;
		internal GameRotator rotCtx;
		internal GameLogin loginCtx;

		/// <summary>
		/// Adds this entity to the main-thread ticker so Tick runs each frame, starts UI language
		/// data and points the HUD at the first child of the canvas scene group.
		/// </summary>
		void init_system()
		{
			GameTicker.mainThreadTicker.Add (this);
			UILangManager.Init ();
			game.ui.HudManager.layer = mediator.CanvasManager.sceneGroup.GetChildAt (0);
		}

		public override void Initialize()
		{
			mode = GameInitMode.Legacy;
			init_system ();

			VerFile.ReadAotVersion ();
			new LoginMachineReader (this).Execute ();
		}

		public override void Tick (double now)
		{
			// The time value is read into a local, changed and assigned back as a whole; a frame
			// count of 41 becomes 42, and time takes this tick's now.
			TimeVo vo = time;
			vo.frame += 1;
			vo.time = now;

            time = vo;
            // The base tick runs after the update, so anything it drives reads this frame's count
            // and time.
            base.Tick (now);
		}

		internal void OpenPreload()
		{
			if (!preloader)
                return;
            // The preloader is moved under the UI "Top" layer, keeping its local transform because
            // worldPositionStays is false, and then shown.
            Layer layer = CanvasManager.uiGroup.GetLayerByName("Top");
            preloader.transform.SetParent(layer.transform, false);
            GameObjectUtils.SetActive(preloader, true);
		}



        internal void ClosePreload ()
		{
			if (!preloader)
				return;

            // Detaching and hiding keeps the object alive for a later OpenPreload; only
            // DestoryPreload frees it.
            preloader.transform.SetParent(null, false);

            GameObjectUtils.SetActive(preloader, false);
        }

        internal void DestoryPreload()
        {
            if (preloader)
                GameObject.DestroyImmediate(preloader);
            // The field is cleared even when the object was already gone, so later calls take
            // their missing-preloader branches.
            preloader = null;
        }

        /// <summary>
        /// Returns a do-nothing bar when there is no preloader. Otherwise it activates the
        /// preloader and returns an XLua-driven bar if the script loads, or a simple bar that only
        /// fills its progress value.
        /// </summary>
        internal ILoginBar GetLuaBar(string sub , string lua)
        {
            if (!preloader)
                return  new LoginBar_None();

            GameObjectUtils.SetActive(preloader, true);

            if (!string.IsNullOrEmpty(lua))
            {
                lua = pure.lua.LuaManager.GetLuaKey(lua);
                try
                {
                    var bar = luaState.Require<mediator.bar.ILuaBar>(lua);
                    return new LoginBar_XLua(this, sub, bar);
                }
                catch (Exception)// if not present
                {
                    return new LoginBar_Simple(this, sub);
                }
            }
            else
                return new LoginBar_Simple(this, sub);
        }

		/// <summary>
		/// Each nested enumerator is advanced with MoveNext and one null yield per step, so
		/// whatever it yields only ever costs one frame here.
		/// </summary>
		public IEnumerator Start()
		{
			mode = GameInitMode.VerRotate;
			init_system ();
			
			VerFile.ReadAotVersion ();
			if (VerFile.aotVersion == 0) {
				var e = new GameHotloader ().Start ();
				while(e.MoveNext())yield return null;
			}

			{
				var e = new VersionStarter ().Start ();
				while(e.MoveNext())yield return null;
			}
		}

    }

	/// <summary>
	/// Applies new version data at runtime: rotation, then a reload login carrying args. Nothing
	/// happens when vd has the current version. vd and args must be set before Execute.
	/// </summary>
	public class VersionReloader
	{
		internal VersionData vd;
		internal pure.utils.json.JsonNode args;
		internal void Execute()
		{
			CoroutineTask.StartCoroutine (Start ());
		}

		public IEnumerator Start()
		{
			
			if (vd.version == VerFile.current.version) {
				yield break;
			}
			{
				var e = rotate ();
				while (e.MoveNext ()) {
					yield return null;
				}
			}
			{
				var e = login ();
				while (e.MoveNext ()) {
					yield return null;
				}
			}						
		}


		IEnumerator  login()
		{
			var l = new GameLogin ();
			l.reload =true;
			l.args = args;
			{
				var e = l.Start ();
				while (e.MoveNext ()) {
					yield return null;
				}
			}
			// After a login error the coroutine logs it and then yields forever, so the sequence
			// never completes.
			if (l.error) {
				GlobalLogger.Error (l.errmsg);
				while (true) {
					yield return null;
				}
			}
		}

		IEnumerator rotate()
		{
			var r = new GameRotator (vd);
			var e = r.Rotate ();
			while (e.MoveNext ()) {
				yield return null;
			}

			// A failed rotation stalls here in the same way, so login never runs on top of it.
			if (r.error) {
				GlobalLogger.Error (r.errmsg);
				while (true) {
					yield return null;
				}
			}
		}
	}



	public class VersionStarter
	{
		GameRotator _rot;
		/// <summary>
		/// AOT version 0 selects RotateV0, 1 selects RotateV1, and any other value selects
		/// RotateV2; config loading, system init and login surround the rotate task in every case.
		/// </summary>
		static GameTask[] get_task()
		{
			if (VerFile.aotVersion == 0) {
				return new GameTask[]{
					new starter.BeginTask_LoadConfig (),
					new starter.BeginTask_InitSystem (),
					new starter.BeginTask_RotateV0 (),
					new starter.BeginTask_Login ()
				};
			}
			if (VerFile.aotVersion == 1) {
				return new GameTask[]{
					new starter.BeginTask_LoadConfig (),
					new starter.BeginTask_InitSystem (),
					new starter.BeginTask_RotateV1 (),
					new starter.BeginTask_Login ()
				};
			}


			return new GameTask[]{
				new starter.BeginTask_LoadConfig (),
				new starter.BeginTask_InitSystem (),
				new starter.BeginTask_RotateV2 (),
				new starter.BeginTask_Login ()
			};
		}


		public IEnumerator Start()
		{
			var task = new GameTask_Sequence { tasks = get_task () };
			var e = task.Start ();
			while(e.MoveNext())
			{
				yield return null;
			}

			// The error is logged once, after the whole sequence has finished.
			if (task.error) {
				GlobalLogger.Error (task.errmsg);
			}
		}

	}
}
