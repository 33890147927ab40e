// Stand-in for the Unity player: the game's scenes as Unity would load them, the game server beside them, and the paths and version the player sets.
using System;
using System.Collections.Generic;
using System.IO;
using DrataVia;
using GameServer;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace UnityPlayer
{
	/// <summary>What a start is given; everything is optional.</summary>
	public sealed class StartOptions
	{
		/// <summary>Holds the server's players (server/) and the game's own files (client/); null makes a new temp folder.</summary>
		public string DataFolder;
		/// <summary>The server's "current" answer; null keeps the server's default, which the client's version matches.</summary>
		public int? Revision;
		public bool Maintenance;
		/// <summary>AppSettings.goBattle: the game goes to a battle from the main menu.</summary>
		public bool GoBattle;
	}

	/// <summary>
	/// One start of the game: the server on a free loopback port, the scenes registered, the first scene loaded.
	/// The frame loop is the caller's (Engine.RunSeconds / RunUntil).
	/// </summary>
	public sealed class GameStart : IDisposable
	{
		public const string FirstScene = "Bootstrap";
		public const string GameScene = "Game";
		public const string MenuMap = "Map_Menu";
		/// <summary>Under the data folder: the server's players, and the game's own files (Application.persistentDataPath).</summary>
		public const string ServerFolder = "server";
		public const string ClientFolder = "client";

		/// <summary>The game server, on 127.0.0.1 at a free port, keeping its players under DataFolder/server.</summary>
		public readonly Server Server;
		public readonly string DataFolder;
		/// <summary>The App's androidSettings: every server entry points at the game server.</summary>
		public readonly AppSettings Settings;

		GameStart(StartOptions options)
		{
			DataFolder = options.DataFolder ?? Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataFolder);
			int revision = options.Revision ?? new ServerOptions().Revision;
			Server = Server.Start(new ServerOptions { DataFolder = Path.Combine(DataFolder, ServerFolder), Revision = revision, Maintenance = options.Maintenance, MaintenanceTime = DateTime.UtcNow.AddHours(1) });
			var servers = new List<ServersConfig>();
			for (int i = 0; i < 3; i++)
				servers.Add(new ServersConfig { backend = Server.BaseUrl, photon = "127.0.0.1" });
			Settings = new AppSettings { servers = servers, goBattle = options.GoBattle };
		}

		/// <summary>Starts the server, sets the engine's paths and the app version, and loads the first scene.</summary>
		public static GameStart Start(StartOptions options)
		{
			var start = new GameStart(options ?? new StartOptions());
			Engine.Reset();
			PhotonNetwork.Reset();
			PhotonNetwork.RoomLogicFactory = GameServer.Battle.BattleRoom.Factory(start.Server);
			MenuPrefabs.Register(start.Server.Handbook);
			BattlePrefabs.Register(start.Server.Handbook);
			StorePrefabs.Register();
			EconomyPrefabs.Register();
			WorkshopPrefabs.Register();
			MetaPrefabs.Register();
			TutorialPrefabs.Register();
			Engine.ResourcesFolder = Path.Combine(Path.GetDirectoryName(typeof(GameStart).Assembly.Location), "Resources");
			Application.persistentDataPath = Path.Combine(start.DataFolder, ClientFolder);
			Application.streamingAssetsPath = Path.Combine(start.DataFolder, ClientFolder, "StreamingAssets");
			Application.version = "1.0." + new ServerOptions().Revision;
			Register(start.Settings);
			Engine.LoadFirstScene(FirstScene);
			return start;
		}

		/// <summary>The scenes of the build: the bootstrap scene, the game scene with the Boot object, and the maps.</summary>
		static void Register(AppSettings settings)
		{
			Engine.RegisterScene(FirstScene, () =>
			{
				var loader = new GameObject("Bootstrapper").AddComponent<Bootstrapper>();
				var splash = new GameObject("Splash", typeof(RectTransform), typeof(Canvas));
				splash.transform.SetParent(loader.transform, false);
				// The splash bar starts empty; the resource manager's progress fills it.
				var bar = new GameObject("progress", typeof(RectTransform)).AddComponent<Image>();
				bar.transform.SetParent(splash.transform, false);
				bar.fillAmount = 0;
				var splashBar = splash.AddComponent<UIBootstrapper>();
				Assets.Set(splashBar, "_progressBar", bar);
				Assets.Set(loader, "_splash", splashBar);
				Assets.Set(loader, "_nextScene", GameScene);
			});
			Engine.RegisterScene(GameScene, () =>
			{
				var boot = new GameObject("Boot");
				boot.AddComponent<Boot>();
				var app = boot.AddComponent<App>();
				// The UI starts inactive: UIRoot.Init enables it once App has its services.
				var ui = new GameObject("UIRoot", typeof(RectTransform), typeof(Canvas));
				ui.SetActive(false);
				ui.transform.SetParent(boot.transform, false);
				var root = ui.AddComponent<UIRoot>();
				Assets.Set(app, "uiRoot", root);
				// The splash shows one of its images.
				var splash = new GameObject("splash", typeof(RectTransform));
				splash.transform.SetParent(ui.transform, false);
				var uiSplash = splash.AddComponent<UISplash>();
				Assets.Set(uiSplash, "images", new List<Sprite> { new Sprite { name = "splash" } });
				Assets.Set(root, "splash", uiSplash);
				Assets.Set(root, "_dialogWindow", MetaPrefabs.DialogWindow(ui.transform));
				Assets.Set(app, "localization", Resources.Load<TextAsset>("localization"));
				Assets.Set(app, "androidSettings", settings);
				app.mixer = new AudioMixer();
			});
			Engine.RegisterScene(MenuMap, () => new GameObject(MenuMap).AddComponent<MapMenu>());
			for (var map = (MapsBattle)0; map < MapsBattle.Count; map++)
			{
				string name = map.ToString();
				Engine.RegisterScene(name, () => BattleScenes.Build(name));
			}
		}

		/// <summary>Quits the game as the user would (PlayerPrefs are saved) and stops the server.</summary>
		public void Dispose()
		{
			if (!Engine.QuitRequested)
				Application.Quit();
			Server.Dispose();
		}
	}
}
