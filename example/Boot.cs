// The start: does the Unity player's part for the game's first scene (README, "The start").
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using pure.assetdb;
using pure.sys;
using stubs.server;
using UnityEngine;

public static class Boot
{
	static string metadata(string key) => typeof(Boot).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == key).Value;

	/// <summary>The data folder the build lays out (StreamingAssets), and the server stand-in's site.</summary>
	public static string dataFolder => metadata("BootData");
	public static string siteFolder => metadata("BootSite");

	/// <summary>The last error or exception the game logged.</summary>
	public static string lastError { get; private set; }

	/// <summary>
	/// Runs the start with a fresh persistent folder until AssetUtils.systemReady is set (then a
	/// few frames more for the opened view), or until it stalls after an error or the time is out.
	/// withoutConfig: config entries the server leaves out of its answer.
	/// </summary>
	public static bool Run(string persistent, params string[] withoutConfig)
	{
		using var game = new GameServer();
		using var server = new LocalServer(siteFolder, game.address, withoutConfig);
		// Under Unity's Mono an assembly loaded from bytes finds another one loaded from bytes by
		// name; .NET asks the host, which answers with the loaded one.
		AppDomain.CurrentDomain.AssemblyResolve += resolve_loaded;
		lastError = null;
		s_logAt = DateTime.UtcNow;
		Application.logMessageReceived += on_log;
		try
		{
			Application.streamingAssetsPath = dataFolder.TrimEnd('/');
			Application.persistentDataPath = persistent;
			Directory.CreateDirectory(persistent);
			build_scene(server.configUrl);
			return step_frames();
		}
		finally
		{
			Application.logMessageReceived -= on_log;
			AppDomain.CurrentDomain.AssemblyResolve -= resolve_loaded;
		}
	}

	static Assembly resolve_loaded(object sender, ResolveEventArgs e)
	{
		var name = new AssemblyName(e.Name).Name;
		return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name);
	}

	static void on_log(string condition, string stackTrace, LogType type)
	{
		s_logAt = DateTime.UtcNow;
		if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
			lastError = condition;
	}

	static DateTime s_logAt;

	/// <summary>
	/// The first scene: the UI root with its LayerSetting (canvases Group_Scene, Group_UI,
	/// Group_Space and their layers) and the UI's AudioSource, and the GameStarter object with the
	/// arguments the scene holds, set before it wakes.
	/// </summary>
	static void build_scene(string configUrl)
	{
		var ui = s_ui = new GameObject("UIRoot");
		var layers = ui.AddComponent<mono.ui.elements.LayerSetting>();
		ui.AddComponent<AudioSource>();
		layers.canvas = new[]
		{
			canvas(ui, "Group_Scene", "Scene", "FloatText"),
			canvas(ui, "Group_UI", "Bottom", "Middle", "Top"),
			canvas(ui, "Group_Space", "Space"),
		};

		var go = new GameObject("GameStarter");
		go.SetActive(false);
		var starter = go.AddComponent<main.GameStarter>();
		starter.hotfixPrefab = new AssetPtr { file = "" };
		starter.args = new GameArguments
		{
			configURIs = new[] { configUrl },
			uriIndex = 0,
			assemblies = new[] { "game", "hotfix" },
			activity = "main.GameActivity",
			loginAsset = "Assets/Res/Data/Output/Machine/Login.bytes",
			loginCpx = "Login.cpx",
			configData = "Assets/Res/Data/ConfigureData.asset",
			prefab = new AssetPtr { file = "" },
			layerSetting = layers,
			bindMethod = BindMethod.Tree | BindMethod.Machine | BindMethod.Property | BindMethod.Lua,
			serverMode = pure.net.socket.ServerMode.Server,
		};
		go.SetActive(true);
	}

	static GameObject s_ui;

	/// <summary>The views open on the UI layers (canvas/layer/view).</summary>
	static void print_views()
	{
		foreach (Transform canvas in s_ui.transform)
			foreach (Transform layer in canvas)
				foreach (Transform view in layer)
					if (view.gameObject.activeInHierarchy)
						Debug.Log($"[boot] open view: {canvas.name}/{layer.name}/{view.name}");
	}

	static Canvas canvas(GameObject root, string name, params string[] children)
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(root.transform, false);
		foreach (var child in children)
			new GameObject(child, typeof(RectTransform)).transform.SetParent(go.transform, false);
		return go.AddComponent<Canvas>();
	}

	static bool step_frames()
	{
		var start = DateTime.UtcNow;
		int after = -1;
		while (DateTime.UtcNow - start < TimeSpan.FromSeconds(60))
		{
			PlayerLoopStandIn.Step();
			if (AssetUtils.systemReady && after < 0)
			{
				Debug.Log("[boot] AssetUtils.systemReady");
				after = 0;
			}
			// A few frames more, for the view the login opens.
			if (after >= 0 && ++after > 30)
			{
				print_views();
				return true;
			}
			// The game's own flow stalls after an error (it waits forever); ten quiet seconds end it.
			if (after < 0 && lastError != null && DateTime.UtcNow - s_logAt > TimeSpan.FromSeconds(10))
				return false;
			Thread.Sleep(1);
		}
		return AssetUtils.systemReady;
	}
}
