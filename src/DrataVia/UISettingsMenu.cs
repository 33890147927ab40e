using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

namespace DrataVia
{
	public class UISettingsMenu : BaseUI
	{
		[SerializeField]
		private Button btnBack;
		[SerializeField]
		private Button btnClose;

		[SerializeField]
		private Slider sliderSounds;
		[SerializeField]
		private Slider sliderMusic;
		[SerializeField]
		private Slider sliderSens;

		[SerializeField]
		private Toggler boxLevels;
		[SerializeField]
		private Toggler boxFlags;
		[SerializeField]
		private Button playGames;
		[SerializeField]
		private Button rateGame;
		[SerializeField]
		private Button privacy;
		[SerializeField]
		private Button fb;
		[SerializeField]
		private Button vk;
		[SerializeField]
		private Text version;
		private bool showing;

		private List<Toggle> levels = new List<Toggle>();
		private List<UILangFlag> flags = new List<UILangFlag>();

		protected override void OnSpawn()
		{
			App.UIManager.Bind(btnBack, UIEnums.UISettingsMenu_btnBack, Hide);
			App.UIManager.Bind(btnClose, UIEnums.UISettingsMenu_btnClose, Hide);

			var b = _btnControl;
			App.UIManager.Bind(b[0], UIEnums.UISettingsMenu_btnSelClassic, OnSelectClassic, null, 1);
			App.UIManager.Bind(b[1], UIEnums.UISettingsMenu_btnSelHybrid, OnSelectHybrid, null, 1);
			App.UIManager.Bind(b[2], UIEnums.UISettingsMenu_btnSelSteering, OnSelectSteering, null, 1);

			sliderSounds.onValueChanged.AddListener(val => App.AudioManager.SetSoundVolume(sliderSounds.value));
			sliderMusic.onValueChanged.AddListener(val => App.AudioManager.SetMusicVolume(sliderMusic.value));
			sliderSens.onValueChanged.AddListener(val => Settings.Inst.Sensitivity.SetFloat(sliderSens.value));

			boxLevels.GetComponentsInChildren<Toggle>(levels);
			boxFlags.GetComponentsInChildren<UILangFlag>(flags);
			for(int i = 0; i < flags.Count; ++i)
			{
				var flag = flags[i];
				flag.IsOn = false;
				flag.gameObject.SetActive(Boot.Localization.HasLanguage(flag.Language));
			}
			boxLevels.OnChanged += selected => App.SetGraphicsLevel(levels.IndexOf(selected));
			boxFlags.OnChanged += selected => Boot.Localization.SetLanguage(selected.GetComponent<UILangFlag>().Language);
#if UNITY_IOS
			rateGame.gameObject.SetActive(false);
			privacy.gameObject.SetActive(false);
#else
			playGames.gameObject.SetActive(false);
#endif

			App.UIManager.Bind(rateGame, UIEnums.UISettingsMenu_rateGame, App.OpenStoreAppPage);
			App.UIManager.Bind(privacy, UIEnums.UISettingsMenu_privacy, () => Application.OpenURL("https://privacy.example/policy"));

			App.UIManager.Bind(fb, UIEnums.UISettingsMenu_fb, () => Application.OpenURL("https://facebook.example/game-page/") );
			App.UIManager.Bind(vk, UIEnums.UISettingsMenu_vk, () => Application.OpenURL("https://vk.example/game-page") );

			version.text = Application.version;
		}

		[SerializeField]
		private Button[] _btnControl;
		[SerializeField]
		private Transform[] _selections;

		private void OnSelectClassic() { SelectControl(0); }
		private void OnSelectHybrid() { SelectControl(1); }
		private void OnSelectSteering() { SelectControl(2); }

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
			levels[App.GraphicsLevel].isOn = true;
			for(int i = 0; i < flags.Count; ++i)
			{
				var isOn = flags[i].Language == Boot.Localization.Language;
				flags[i].IsOn = isOn;
			}
			showing = false;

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
			dic.Add("screen", "main_menu");

			AnalyticsData.Event(adEvent, dic);
		}
	}
}
