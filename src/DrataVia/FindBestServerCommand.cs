/*
 * Requests the server list from _api. On error it logs, sends analytics and finishes. On success
 * it starts FindBestServer through _coroutine, which finishes the command on its first step.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Client.Controllers;
using Warship.Models.Data;


namespace DrataVia {
	public class FindBestServerCommand : Command {
		private readonly ApiController _api;
		private readonly ICoroutine _coroutine;

		public FindBestServerCommand(ApiController api, ICoroutine coroutine) {
			_api = api;
			_coroutine = coroutine;
		}

		public override void DoCommand() {
			var eventName = "starting_FindBestServer";
			App.Analytics?.DebugEvent(eventName);
			App.Analytics?.ForceSend();
			_api.GetServers(OnGetServers, err => {
				UnityEngine.Debug.LogError("ERROR " + err);
				eventName = "starting_FindBestServer_CantGetServer";
				App.Analytics?.DebugEvent(eventName, "error", err);
				App.Analytics?.ForceSend();
				OnDoneCommand();
			});
		}

		private void OnGetServers(List<ServerData> arr) {
			_coroutine.StartCoroutine(FindBestServer(arr));
		}

		private IEnumerator FindBestServer(List<ServerData> arr) {
			OnDoneCommand();
			yield break;
		}
	}
}
