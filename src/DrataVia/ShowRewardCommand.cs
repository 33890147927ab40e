/*
 * Swaps from the observe camera to the menu camera placed at its slot and shows the reward UI. It
 * completes when CollectReward is raised, after unsubscribing and applying the match reward.
 */
using System;
using Common;
using UnityEngine;

namespace DrataVia
{
	public class ShowRewardCommand : Common.Command
	{
		public ShowRewardCommand()
		{
			
		}

		public override void DoCommand()
		{
			Debug.Log ("REWARD");

			// The subscription comes before the reward UI is shown, so the collect event cannot be
			// missed.
			App.EventsManager.Subscribe(EventLogic.CollectReward, OnCollectReward);

			// The old camera is released before the menu camera is placed and initialised.
			App.ObserveCamera.Deinit();
			Boot.ReturnCam();
			App.MenuCamera.Deinit();
			Boot.PlaceCam(App.MenuCamera.CamSlot.transform);
			App.MenuCamera.Init(App.MenuCamera.CamSlot.position, true);

			App.UI.ShowReward();
		}

		private void OnCollectReward(object sender, EventArgsGeneric<object []> e)
		{
			Debug.Log ("-----------------REWARD DONE---------------");
			
			App.EventsManager.UnSubscribe(EventLogic.CollectReward, OnCollectReward);

			App.Match.ApplyReward ();

			OnDoneCommand();
		}
	}
}
