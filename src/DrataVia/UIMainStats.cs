/*
 * Shows player morale as a percentage text and a fill bar over a scale whose markers are built
 * once, in OnSpawn, from the mode-0 morale awards. OnShow reads the current morale and subscribes
 * to OnMoraleChanged. OnHide and OnDespawn both unsubscribe, and each change redraws the text and
 * the bar.
 */
using UnityEngine;
using UnityEngine.UI;



namespace DrataVia
{
    public class UIMainStats : BaseUI
    {
		[SerializeField]
		GameObject ScalePrefab;

		[SerializeField]
		GameObject TextPrefab;

		[SerializeField]
		RectTransform OuterRect;

        public Text moralePercentage;
        public Image moraleBar;
        public Tapper MoralePopUp;

		private int _morale;

		protected override void OnSpawn ()
		{
			App.UIManager.Bind(MoralePopUp, UIEnums.UIMainStats_MoralePopUp , App.UI.ShowMoralePopUp);
            gameObject.SetActive(false);
			InitMoraleLevels();
		}

		/// <summary>
		/// Places one tick per level at equal steps across OuterRect, with each label centred half
		/// a step before its tick.
		/// </summary>
		private void InitMoraleLevels()
		{
			var levels = App.Backend.Modes[0].Awards.Morale;

			float stepX = this.OuterRect.rect.width / levels.Count;
			// Labels accumulate from -100: awards of 1.0 then 0.2 give "+0%" and then "+20%". An
			// empty level list divides by zero, which yields an infinite step, but no markers are
			// created.
			float levelVal = -100f;
			levels.For(
				(level, i) => {
					RectTransform scale = Instantiate (ScalePrefab, OuterRect).GetComponent<RectTransform> ();
					scale.anchoredPosition = new Vector2((i + 1) * stepX, 0f);

					Text lvlText = Instantiate (TextPrefab, OuterRect).GetComponent<Text> ();
					levelVal += (int)System.Math.Ceiling((decimal)level.Award * 100);
					lvlText.text = string.Format ("+{0}%", levelVal);
					lvlText.rectTransform.anchoredPosition = new Vector2((i + 1) * stepX - stepX / 2f, -4f);
				}
			);
		}

		protected override void OnHide()
		{
			App.Backend.OnMoraleChanged -= OnPlayerMoraleUpdate;
		}

		protected override void OnShow ()
        {
			_morale = App.Backend.PlayerMorale;
			App.Backend.OnMoraleChanged += OnPlayerMoraleUpdate;
			UpdateStatsInfo();
        }

		protected override void OnDespawn()
		{
			App.Backend.OnMoraleChanged -= OnPlayerMoraleUpdate;
		}

		void OnPlayerMoraleUpdate(int newVal)
		{
			_morale = newVal;
			UpdateStatsInfo();
		}

		void UpdateStatsInfo()
		{
			moralePercentage.text = string.Format("{0}%", _morale);
			// Morale is read as 0 to 100, so 50 fills half the bar.
			moraleBar.fillAmount = _morale / 100f;
		}
    }
}
