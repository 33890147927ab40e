/*
 * Loads common data through UpdateAll and finishes on success. Each error schedules LoadData again
 * after 1.0 via Boot.WaitTime and logs the failure, so retries continue with no limit.
 */
using Common;
using Common.Client.Data;
using UnityEngine;

namespace DrataVia {
	public class LoadStaticDataCommand : Command {
		private readonly CommonData _commondata;

		public LoadStaticDataCommand(CommonData commondata) {
			_commondata = commondata;
		}

		public override void DoCommand() {
			Debug.LogFormat("Backend: Requesting Data...");
			var eventName = "starting_LoadStaticData";
			App.Analytics?.DebugEvent(eventName);
			App.Analytics?.ForceSend();
			LoadData();
		}

		private void LoadData() {
			_commondata.UpdateAll(OnDoneCommand, error => {
				Boot.WaitTime(1.0f, LoadData);
				string eventName = "starting_LoadStaticData_Failure";
				App.Analytics?.DebugEvent(eventName, "error", error);
				App.Analytics?.ForceSend();
			});
		}
	}
}
