/*
 * Battle-screen settings panel. OnSpawn wires the buttons and sliders once, and OnShow loads the
 * current audio, sensitivity and control-mode values into them. While the panel is shown,
 * control-mode changes are reported to analytics. The showing flag keeps that loading step from
 * writing values back through the slider listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

namespace DrataVia
{
	public class UISettingsBattle : BaseUI
	{
		[SerializeField]
		private Button leave;
		[SerializeField]
		private Button close;
		[SerializeField]
		private Button freeSpace;

		[SerializeField]
		private Slider sliderSounds;
		[SerializeField]
		private Slider sliderMusic;
		[SerializeField]
		private Slider sliderSens;

		bool showing;

		protected override void OnSpawn()
		{
			App.UIManager.Bind(leave, UIEnums.UISettingsBattle_leave, () => App.EventsManager.Raise(EventLogic.ExitFromBattle));
			App.UIManager.Bind(close, UIEnums.UISettingsBattle_close, Hide);
			App.UIManager.Bind(freeSpace, UIEnums.UISettingsBattle_freeSpace, Hide);

			// The three control buttons are expected in the order classic, hybrid, steering,
			// matching the indexes passed to SelectControl.
			var b = _btnControl;
			App.UIManager.Bind(b[0], UIEnums.UISettingsMenu_btnSelClassic, OnSelectClassic);
			App.UIManager.Bind(b[1], UIEnums.UISettingsMenu_btnSelHybrid, OnSelectHybrid);
			App.UIManager.Bind(b[2], UIEnums.UISettingsMenu_btnSelSteering, OnSelectSteering);
						
			sliderSounds.onValueChanged.AddListener(val =>
			{
				// Unity fires onValueChanged when OnShow assigns value, so writes are skipped
				// while showing is set.
				if(!showing)
					App.AudioManager.SetSoundVolume(sliderSounds.value);
			});
			sliderMusic.onValueChanged.AddListener(val =>
			{
				if(!showing)
					App.AudioManager.SetMusicVolume(sliderMusic.value);
			});
			sliderSens.onValueChanged.AddListener(val =>
			{
				if(!showing)
					Settings.Inst.Sensitivity.SetFloat(sliderSens.value);
			});
		}

		[SerializeField]
		private Button[] _btnControl;
		[SerializeField]
		private Transform[] _selections;

		private void OnSelectClassic() { SelectControl(0); }
		private void OnSelectHybrid() { SelectControl(1); }
		private void OnSelectSteering() { SelectControl(2); }

		/// <summary>
		/// Marks only the chosen option and disables its button. _btnControl needs at least as many
		/// entries as _selections. idx is cast straight to TypeControl, so 0, 1 and 2 must match
		/// that enum's order.
		/// </summary>
		private void SelectControl(int idx)
		{
			for(int i = 0; i < _selections.Length; ++i)
			{
				_selections[i].gameObject.SetActive(i == idx);
				_btnControl[i].interactable = i != idx;
			}
			App.BattleInput.CurrentInput = (TypeControl)idx;
		}

		protected override void OnShow()
		{
			var idx = (int)App.BattleInput.CurrentInput;
			SelectControl(idx);

			showing = true;
			sliderSounds.value = App.AudioManager.SoundVolume;
			sliderMusic.value = App.AudioManager.MusicVolume;
			sliderSens.value = Settings.Inst.Sensitivity.Float;
			showing = false;

			// Subscribing after SelectControl keeps the mode reapplied above out of this handler.
			// OnHide removes the handler so repeated shows don't stack it.
			App.BattleInput.InputModeChanged += OnInputModeChanged;
		}
		protected override void OnHide()
		{
			App.BattleInput.InputModeChanged -= OnInputModeChanged;
		}

		private void OnInputModeChanged(object sender, EventArgsGeneric<TypeControl, TypeControl> e)
		{
			string adEvent = "control_mode_change";
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("control_mode_start", e.Object1.ToString());
			dic.Add("control_mode_finish", e.Object2.ToString());
			dic.Add("screen", "battle");

			AnalyticsData.Event(adEvent, dic);
		}
	}
}
