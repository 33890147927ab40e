using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using DrataVia;
using GameServer;
using GooglePlayGames;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityPlayer;
using Warship.Runtime.Entity.Plain;
using Xunit;

namespace Game.Tests.Harness
{
    /// <summary>
    /// The game started as stubs/Player starts it, for a test body running in its own load context (Isolated.Run).
    /// Run stops as soon as App is awake; the body runs the rest of the frames.
    /// </summary>
    public sealed class TestGame : IDisposable
    {
        /// <summary>The start: its game server, data folder and AppSettings.</summary>
        public readonly GameStart Start;

        /// <summary>Every line the game logged since the start, as "[Type] text".</summary>
        public readonly List<string> Log = new List<string>();

        /// <summary>The first scene's splash bar (gone once the game scene has loaded).</summary>
        public readonly UIBootstrapper Splash;

        TestGame(StartOptions options)
        {
            UnityEngine.Debug.Logged += (type, text) => Log.Add("[" + type + "] " + text);
            Start = GameStart.Start(options);
            Splash = UnityEngine.Object.FindObjectOfType<UIBootstrapper>();
            try
            {
                RunUntil(() => Boot.Transform != null, "game scene", 1);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Starts the game on the data folder (a new temp folder when null), with the server's revision and
        /// maintenance flag, and runs until App is awake: App's statics can be read from then on.
        /// </summary>
        public static TestGame Run(string dataFolder = null, int? revision = null, bool maintenance = false)
        {
            return new TestGame(new StartOptions { DataFolder = dataFolder ?? NewDataFolder(), Revision = revision, Maintenance = maintenance });
        }

        /// <summary>A serialized field of a component, as the inspector shows it.</summary>
        public static T Field<T>(object target, string name)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>A new empty folder under the system temp folder.</summary>
        public static string NewDataFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// Makes, in the folder's server data, the player the start will sign in as (the sign-in stand-in's Google
        /// account), with its stored profile changed by `change`.
        /// </summary>
        public static void MakePlayer(string dataFolder, Action<JObject> change)
        {
            string id;
            using (var server = Server.Start(new ServerOptions { DataFolder = Path.Combine(dataFolder, GameStart.ServerFolder) }))
            using (var http = new HttpClient())
            {
                var body = new JObject { { "token", "id-token:" + PlayGamesPlatform.AccountName } }.ToString();
                var reply = http.PostAsync(server.BaseUrl + "api/auth/token", new StringContent(body, Encoding.UTF8, "application/json")).Result;
                id = (string)JObject.Parse(reply.Content.ReadAsStringAsync().Result)["player"]["_id"];
            }
            var profile = StoredPlayer(dataFolder, id);
            change(profile);
            File.WriteAllText(PlayerFile(dataFolder, id), profile.ToString());
        }

        /// <summary>
        /// Makes, in the data folder (a new one when null), a player past the tutorial (3 battles) with its stored profile
        /// then changed by `change`, starts the game on it and runs until the main menu has been shown for a second.
        /// </summary>
        public static TestGame MainMenu(Action<JObject> change = null, string dataFolder = null)
        {
            dataFolder = dataFolder ?? NewDataFolder();
            MakePlayer(dataFolder, p =>
            {
                p["statistics"]["battles"] = 3;
                change?.Invoke(p);
            });
            var game = Run(dataFolder);
            game.RunUntil(() => App.UI.State == UIRoot.UIState.Main, "main menu");
            game.RunSeconds(1);
            return game;
        }

        /// <summary>Gives the profile ship 16 (seven guns a side) with ship 1's parts and the plain cannons (ft42), as its current ship.</summary>
        public static void GiveShip16(JObject profile)
        {
            profile["ships"]["16"] = profile["ships"]["1"].DeepClone();
            profile["ships"]["16"]["main"]["installed"] = "ft42";
            profile["ships"]["16"]["main"]["available"] = new JArray("ft42");
            profile["currentShip"] = 16;
        }

        /// <summary>Runs `write` on the folder's PlayerPrefs and saves them, as an earlier run of the game would have.</summary>
        public static void WithPrefs(string dataFolder, Action write)
        {
            Application.persistentDataPath = Path.Combine(dataFolder, GameStart.ClientFolder);
            write();
            PlayerPrefs.Save();
        }

        /// <summary>The player's profile as the server stored it in the folder.</summary>
        static JObject StoredPlayer(string dataFolder, string id)
        {
            return JObject.Parse(File.ReadAllText(PlayerFile(dataFolder, id)));
        }

        /// <summary>The signed-in player's profile as the server stores it.</summary>
        public JObject StoredPlayer()
        {
            return StoredPlayer(Start.DataFolder, App.Backend.PlayerData.Player.Id);
        }

        /// <summary>Runs frames until the signed-in player's stored profile holds (the client syncs every 5 s); returns it.</summary>
        public JObject RunUntilStored(Func<JObject, bool> holds, string what)
        {
            RunUntil(() => holds(StoredPlayer()), what, 15);
            return StoredPlayer();
        }

        static string PlayerFile(string dataFolder, string id)
        {
            return Path.Combine(dataFolder, GameStart.ServerFolder, "players", id + ".json");
        }

        /// <summary>Runs frames until the condition holds; fails naming what it waited for, with the end of the log.</summary>
        public void RunUntil(Func<bool> condition, string what, float maxSeconds = 30)
        {
            if (!Engine.RunUntil(condition, maxSeconds))
                Assert.Fail("No " + what + " after " + maxSeconds + " s of game time. Log:\n" + string.Join("\n", Log.Skip(Math.Max(0, Log.Count - 40))));
        }

        /// <summary>Runs this many seconds of game time.</summary>
        public void RunSeconds(float seconds)
        {
            Engine.RunSeconds(seconds);
        }

        /// <summary>The panel of this type under the UI root, shown or not; fails when there is none.</summary>
        public T Panel<T>() where T : Component
        {
            var panel = App.UI.GetComponentInChildren<T>(true);
            Assert.True(panel != null, "No " + typeof(T).Name + " under the UI root");
            return panel;
        }

        /// <summary>Whether the panel of this type is on screen.</summary>
        public bool Shown<T>() where T : Component
        {
            var panel = App.UI.GetComponentInChildren<T>(true);
            return panel != null && panel.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Taps the button the game bound to this atom and id (UIManager.Bind) through its onClick, so the debounce
        /// (0.5 s between taps), the bind's predicate and the tutorial's veto apply. The button must be on screen.
        /// </summary>
        public void Click(UIEnums atom, int id = 0)
        {
            Tap(App.UIManager.GetButtonTransform(atom, id).GetComponent<Button>());
        }

        /// <summary>Taps the button through its onClick; it must be on screen.</summary>
        public static void Tap(Button button)
        {
            Assert.True(button.gameObject.activeInHierarchy && button.interactable, button.name + " is not on screen");
            button.onClick.Invoke();
        }

        /// <summary>Puts a ship at x, z facing the yaw (90: east), held there (StopShip) when it is a bot's.</summary>
        public static void Place(Ship ship, float x, float z, float yaw = 90)
        {
            if (ship.Player.IsBot)
                ship.StopShip();
            ship.transform.SetPositionAndRotation(new Vector3(x, 0, z), Quaternion.Euler(0, yaw, 0));
        }

        /// <summary>What Player.OnUpdate does on a frame with the Fire button down.</summary>
        public static void Fire(CannonballType ammo = CannonballType.Normal)
        {
            App.PlayersHolder.SelfShip.Weapon.UpdateWeapon(App.ShipCamera.Point, ammo, true);
        }

        /// <summary>Fails with the exceptions the game logged, if any.</summary>
        public void NoExceptions()
        {
            var exceptions = Log.Where(line => line.StartsWith("[" + LogType.Exception + "]")).ToList();
            Assert.True(exceptions.Count == 0, "Logged exceptions:\n" + string.Join("\n", exceptions));
        }

        /// <summary>Keeps the data folder after Dispose, for a later start on it.</summary>
        public bool KeepData;

        /// <summary>Quits the game as the user would (PlayerPrefs are saved), stops the server and deletes the data folder.</summary>
        public void Dispose()
        {
            Start.Dispose();
            if (!KeepData)
                Directory.Delete(Start.DataFolder, true);
        }
    }
}
