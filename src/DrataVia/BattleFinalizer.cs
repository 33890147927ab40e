/*
 * Routes every way a battle can end. Exit events (leave, game close, stuck room), a connection
 * failure while in game and a failed Photon connection all go through ExitFromBattle. That method
 * leaves the room if inside one, deinits the observe camera, despawns ships, reports the battle
 * count and returns to the menu. Leave, close and connection-failure paths stamp matchEndTime and
 * send BattleEnd with a quit reason first. Self death, victory and defeat each build a behaviour
 * and call Handle. The casts to Match require _match to be that concrete type.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;
using PlayerData = Common.Client.Data.PlayerData;

namespace DrataVia {
	public class BattleFinalizer {
		private readonly IEventsManager<EventLogic> _eventsManager;
		private readonly IMatch _match;

		/// <summary>
		/// Maps each TypeDisconnect to a behaviour object created once per finalizer.
		/// </summary>
		private Dictionary<TypeDisconnect, IBehaviour> _disconnect = new Dictionary<TypeDisconnect, IBehaviour> {
			{TypeDisconnect.Undefined, new DummyDisconnect()},
			{TypeDisconnect.FinishGame, new FinishGameBehaviour()},
			{TypeDisconnect.Finish5x5Game, new Finish5x5GameBehaviour()},
			{TypeDisconnect.Technical, new TechnicalDisconnect()},
		};

		/// <summary>
		/// Each instance adds its own handlers to all these sources, so two instances would run
		/// every exit twice.
		/// </summary>
		public BattleFinalizer(IEventsManager<EventLogic> eventsManager, IMatch match) {
			_eventsManager = eventsManager;
			_eventsManager.Subscribe(EventLogic.ExitFromBattle, OnExitFromBattle);
			_eventsManager.Subscribe(EventLogic.ExitFromBattleByGameClose, OnExitFromBattleByGameClose);
			_eventsManager.Subscribe(EventLogic.ExitFromStuckRoom, OnExitStuckRoom);

			_match = match;
			_match.StartMatch += OnStartMatch;
			_match.FinishMatch += OnFinishMatch;

			_match.SelfPlayerDeath += OnSelfPlayerDeath;
			_match.SelfPlayerVictory += OnSelfPlayerVictory;
			_match.SelfPlayerDefeat += OnSelfPlayerDefeat;
			
			App.Net.ConnectionFail += OnConnectionFail;
			App.Net.FailedToConnectToPhoton += OnFailedToConnectToPhoton;
			App.Net.DisconnectedFromPhoton += OnDisconnectedFromPhoton;
			App.Net.PhotonPlayerDisconnected += OnPhotonPlayerDisconnected;
		}

		

		private void OnExitFromBattle(object sender, EventArgsGeneric<object[]> e) {
			Debug.Log("OnExitFromBattle ==========>>>>> EXIT FROM BATTLE");
			(_match as Match).matchEndTime = App.Backend.PlayerData.Now;
			// The end time is always stamped, but BattleEnd with Leave is skipped when the player
			// is already dead.
			if (!(_match as Match).PlayerIsDead) {
				AnalyticsData.BattleEnd(_match as Match, AnalyticsData.QuitReason.Leave);
			}

			ExitFromBattle();
		}

		private void OnExitFromBattleByGameClose(object sender, EventArgsGeneric<object[]> e) {
			Debug.Log("OnExitFromBattleByGameClose ===>>=======>>>>> EXIT FROM BATTLE BY DROPPING DA PHONE");
			(_match as Match).matchEndTime = App.Backend.PlayerData.Now;
			AnalyticsData.BattleEnd(_match as Match, AnalyticsData.QuitReason.CloseGame);
			ExitFromBattle();
		}

		/// <summary>
		/// Stuck-room exits record no end time and no analytics.
		/// </summary>
		private void OnExitStuckRoom(object sender, EventArgsGeneric<object[]> e) {
			Debug.Log("OnExitStuckRoom ===>> ROOM WAS BAD SO I QUIT BATTLE");
			ExitFromBattle();
		}

		private void ExitFromBattle() {
			if (PhotonNetwork.inRoom) PhotonNetwork.LeaveRoom();
			App.ObserveCamera.Deinit();
			App.PlayersHolder.DespawnAllShips();
			FacebookSDK.BattleFinished(App.Backend.Battles);
			App.GotoMenu();
		}

		private void OnConnectionFail(object sender, System.EventArgs e) {
			Debug.Log("//ConnectionFail - goto menu");
			// Only acts during a game. A BattleEnd exception is sent as a debug event, so the exit
			// still happens.
			if (_match.InGame) {
				(_match as Match).matchEndTime = App.Backend.PlayerData.Now;
				try {
					AnalyticsData.BattleEnd(_match as Match, AnalyticsData.QuitReason.Disconnect);
				} catch (System.Exception ex) {
					App.Analytics?.DebugEvent("Photon_Connection_Fail", ex.ToString());
					App.Analytics?.ForceSend();
				}
				ExitFromBattle();
			}
			
		}
		
		/// <summary>
		/// Only logs, through ToMenu; no exit runs.
		/// </summary>
		private void OnPhotonPlayerDisconnected(object sender, System.EventArgs e) {
			
			ToMenu();
		}

		private void OnFailedToConnectToPhoton(object sender, System.EventArgs e) {
			ExitFromBattle();
		}

		private void OnDisconnectedFromPhoton(object sender, System.EventArgs e) {
			ToMenu();
		}
		
		private void OnFinishMatch(object sender, System.EventArgs e) {
			
		}

		private void OnStartMatch(object sender, System.EventArgs e) {
		}

		private void ToMenu(){
			Debug.Log("TO MENU ");
		}

		/// <summary>
		/// Runs the same path as the ExitFromBattle event; the handler never reads the null sender
		/// or args.
		/// </summary>
		public void LeaveRoom() {
			OnExitFromBattle(null, null);
		}

		private void OnSelfPlayerDeath(object sender, System.EventArgs e) {
			// Death and defeat share DefeatBehaviour and differ only in the constructor flag: true
			// here, false in OnSelfPlayerDefeat.
			var beh = new DefeatBehaviour(true);
			beh.Handle();
		}

		private void OnSelfPlayerVictory(object sender, System.EventArgs e) {
			var beh = new VictoryBehaviour();
			beh.Handle();
		}

		private void OnSelfPlayerDefeat(object sender, System.EventArgs e) {
			var beh = new DefeatBehaviour(false);
			beh.Handle();
		}

	}
}
