/*
 * Ends a 5x5 match. It builds a sequence whose opening depends on App.Match.Result: the reward on
 * victory, or the death animation, death screen and reward on defeat. For other results it adds
 * neither. The rest of the sequence hides the ships, waits, shows any level up and goes to the
 * menu. While the sequence runs, pressing the battle-leave button clears it and runs a short
 * level-up, wait and menu sequence instead.
 */
using Common;
using System;
using UnityEngine;

namespace DrataVia
{
	public class Finish5x5GameBehaviour : IBehaviour
	{
		private ProcSequenceCommands _proc;

		public Finish5x5GameBehaviour()
		{
		}

		public void Handle()
		{
			Func<ComplexKey<UIEnums, int>, bool> h = null;

			// The hook removes itself on the first click of any key. Only that first click can
			// trigger the leave sequence, and the hook always returns true.
			h = (key) => 
			{
				if (key.key == UIEnums.UISettingsBattle_leave && _proc != null)
				{
					// Clearing and nulling _proc stops the main sequence, and the leave sequence
					// takes its place.
					_proc.Clear();
					_proc = null;
					var proc = new ProcSequenceCommands();
					// level up
					proc.AddCommand(new ShowLevelUpCommand());
					// delay
					proc.AddCommand (new WaitCommand(0.5f));
					// Go to Menu
					proc.AddCommand(new GotoMenuCommand());
					proc.StartExecute();
				}		

				App.UIManager.BeforeClick -= h;

				return true;
			};

			App.UIManager.BeforeClick += h;

			Debug.Log ("FINISH 5x5");
			_proc = new ProcSequenceCommands();

			// The result is read once, when Handle runs.
			if (App.Match.Result == BattleResult.Victory) {
				_proc.AddCommand(new ShowRewardCommand());
			}
			else if (App.Match.Result == BattleResult.Defeat) { 
				_proc.AddCommand (new ShowAnimationShipDead ());
				_proc.AddCommand (new ShowDeathCommand());

				_proc.AddCommand(new ShowRewardCommand());
			}

			// Hide ships
			_proc.AddCommand(new HideAllShipsCommand());

			// delay
			_proc.AddCommand (new WaitCommand(0.5f));

			//new level
			_proc.AddCommand(new ShowLevelUpCommand());

			// Go to Menu
			_proc.AddCommand (new GotoMenuCommand());

			_proc.StartExecute();
		}
	}
}
