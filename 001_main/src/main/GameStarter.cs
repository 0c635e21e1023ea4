/*
 * Boots the game: Awake runs the synchronous engine setup in init_aot, then starts a coroutine
 * that sets args.root, reads version data and steps a GamePrelogin enumerator frame by frame.
 * After that, the coroutine loads the hotfix assemblies and invokes a public static Start on the
 * type named by args.activity, inside the "hotfix" assembly. If the assembly, type or method is
 * missing, the coroutine stops with an exception.
 */
using pure.native;
using pure.utils.animation;
using pure.utils.fileTools;
using pure.sys;
using pure.physic;
using pure.cpp;
using pure.ui;
using pure.ticker;
using pure.scene;
using pure.assetdb;
using pure.utils.material;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using XLua;
using UnityEngine;
using Object = UnityEngine.Object;

namespace main
{
	public class GameStarter : MonoBehaviour
	{
		public GameArguments args = new GameArguments();
		public AssetPtr hotfixPrefab;
		public string hotfixBar = "sub_0/bar";

		public LuaFunction lua;

		private void init_aot()
		{
			// Keeps this object, and the coroutine it runs across many frames, alive through scene
			// loads.
			DontDestroyOnLoad(gameObject);
			FileTools.Start();
			AssetDB.readMode = AssetReadMode.AB;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			GameTicker.Start();
			NativeManager.debugConfigHttp = args.GetConfigURL();
			NativeManager.AndroidPackage = args.androidPackage;
			FileNameToPath.Clear();
			NavDll.Start();
			CppCenter.Start();
			CppCenter.SetPackageName(args.androidPackage);
			ShaderProperty.Init();
			AnimatorType.init();
		}

		private IEnumerator start_activity()
		{
			args.root = gameObject;
			VersionReader.Read();
			var prelogin = new GamePrelogin
			{
				hotfixPrefab = hotfixPrefab,
				hotfixBar = hotfixBar,
				root = gameObject,
			};
			var loading = prelogin.Start();
			// Steps the prelogin enumerator by hand and yields null each time, so whatever it
			// yields is dropped and each step waits exactly one frame.
			while (loading.MoveNext())
			{
				yield return null;
			}
			// start business program
			HotfixDll.Load(args.assemblies);
			Assembly game;
			if (!HotfixDll.TryGet("hotfix", out game))
			{
				throw new Exception("Assemly game is nil");
			}
			// type
			var type = game.GetType(args.activity);
			if (type == null)
			{
				throw new Exception($"{args.activity} is nil");
			}
			var method = type.GetMethod("Start", BindingFlags.Public | BindingFlags.Static);
			if (method == null)
			{
				throw new Exception($"{args.activity}.Start is nil");
			}
			// args is the only argument, so a Start taking a different number of parameters makes
			// Invoke throw.
			method.Invoke(null, new object[] { args, });
		}

		protected void Awake()
		{
			Debug.Log($"game awake now");
			// aot stuff
			init_aot();
			// hotfix start
			StartCoroutine(start_activity());
		}
	}
}
