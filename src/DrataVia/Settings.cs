/*
 * Keeps player settings and counters in PlayerPrefs, one SettingVar per key, and also offers a
 * prefixed string cache through Get and Set. Settings is a lazily built singleton whose
 * constructor creates every SettingVar; each one reads its stored string or falls back to a
 * default. The first-run time and the first offer window are written at once. The second offer
 * window is fixed and saved only on a later launch. SettingVar keeps its value as a string, parses
 * it on demand, and writes to PlayerPrefs from each setter.
 */
using UnityEngine;
using Common.Models.Data;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DrataVia {
	/// <summary>
	/// Get(string) and Set add the common_cache_ prefix, so cache entries use different keys from
	/// every setting name created here.
	/// </summary>
	public class Settings: ICache {
		private static Settings instance;
		private const string CommonCachePrefix = "common_cache_";
		private List<SettingVar> vars;
		private Settings() {

			vars = new List<SettingVar>();
			SettingVar v = null;

			v = new SettingVar("sound_volume", "1.0");
			vars.Add(v);
			SoundVolume = v;

			v = new SettingVar("music_volume", "1.0");
			vars.Add(v);
			MusicVolume = v;

			v = new SettingVar("sensitivity", "0.5");
			vars.Add(v);
			Sensitivity = v;

			v = new SettingVar("graphics_level", "2");
			vars.Add(v);
			GraphicsLevel = v;

			v = new SettingVar("start_kit_views", "0");
			vars.Add(v);
			StartKitViews = v;

			v = new SettingVar("menu_ads_views", "0");
			vars.Add(v);
			MenuAdsViews = v;

			v = new SettingVar("battles_started", "0");
			vars.Add(v);
			BattlesStarted = v;

			v = new SettingVar("rate_showed", "0");
			vars.Add(v);
			RateShowed = v;

			v = new SettingVar("google_auth", "1");
			vars.Add(v);
			IsGoogleAuth = v;

			DateTime dt = DateTime.UtcNow;
			
			// On the first launch the default is now, and Save stores it. Later launches read back
			// that first time instead of their own.
			v = new SettingVar("first_run_time", dt);
			vars.Add(v);
			FirstRunTime = v;
			v.Save();

			// The first offer window runs from first run to one day later, and is saved at once
			// like FirstRunTime.
			v = new SettingVar("offer_1_starts", FirstRunTime.DateTimeUTC);
			vars.Add(v);
			Offer1Starts = v;
			v.Save();

			v = new SettingVar("offer_1_ends", FirstRunTime.DateTimeUTC.AddDays(1));
			vars.Add(v);
			Offer1Ends = v;
			v.Save();

			// These two are not saved. Until the check below stores them, they exist only as
			// in-memory defaults of two and three days after first run.
			v = new SettingVar("offer_2_starts", FirstRunTime.DateTimeUTC.AddDays(2));
			vars.Add(v);
			Offer2Starts = v;

			v = new SettingVar("offer_2_ends", FirstRunTime.DateTimeUTC.AddDays(3));
			vars.Add(v);
			Offer2Ends = v;

			v = new SettingVar("last_rate_showed_date", DateTime.MinValue);
			vars.Add(v);
			LastRateUsShowedDate = v;

			v = new SettingVar("battles_since_lvl6", "0");
			vars.Add(v);
			BattlesSinceLvl6 = v;


			// Minutes since first run. It is 0 on the first launch, because the default equals dt.
			// On a launch three minutes later dif is 3, so if offer 2 was never stored, its window
			// becomes now to one day from now and is saved.
			int dif = (int)(dt - FirstRunTime.DateTimeUTC).TotalMinutes;
			if (Offer2Starts.NotSet && dif >= 2) {
				Offer2Starts.SetDateTime(dt);
				Offer2Ends.SetDateTime(dt.AddDays(1));
				Offer2Starts.Save();
				Offer2Ends.Save();
			}


		}

		public static Settings Inst {
			get {
				if (instance == null)
					instance = new Settings();
				return instance;
			}
		}

		public int Count {
			get { return vars.Count; }
		}

		/// <summary>
		/// The index follows construction order, from 0 to Count - 1.
		/// </summary>
		public SettingVar Get(int index) {
			return vars[index];
		}

		public SettingVar SoundVolume { get; private set; }
		public SettingVar MusicVolume { get; private set; }
		public SettingVar Sensitivity { get; private set; }
		public SettingVar GraphicsLevel { get; private set; }
		public SettingVar StartKitViews { get; private set; }
		public SettingVar MenuAdsViews { get; private set; }
		public SettingVar BattlesStarted { get; private set; }
		public SettingVar RateShowed { get; private set; }
		public SettingVar FirstRunTime { get; private set; }
		public SettingVar Offer1Starts { get; private set; }
		public SettingVar Offer1Ends { get; private set; }
		public SettingVar Offer2Starts { get; private set; }
		public SettingVar Offer2Ends { get; private set; }
		public SettingVar IsGoogleAuth { get; internal set; }
		public SettingVar LastRateUsShowedDate { get; private set; }
		public SettingVar BattlesSinceLvl6 { get; private set; }

		public bool Has(string name) {
			// Checks the raw key with no prefix, so it matches SettingVar names but not cache
			// entries written through Set.
			return PlayerPrefs.HasKey(name);
		}

		public bool Lack(string name) {
			return Has(name) == false;
		}

		public void Reset() {
			// DeleteAll also removes cache entries and every other key. Each var's Reset then
			// writes its default back, so every var is set afterwards; FirstRunTime's default is
			// the time this instance was built.
			PlayerPrefs.DeleteAll();
			for (int i = 0; i < vars.Count; i++) {
				vars[i].Reset();
			}
		}

		public string Get(string key) {
			return PlayerPrefs.GetString(CommonCachePrefix + key);
		}

		public void Set(string key, string data) {
			PlayerPrefs.SetString(CommonCachePrefix + key, data);
		}
	}

	/// <summary>
	/// Wraps one PlayerPrefs string key with a default. The typed getters parse val on every call
	/// and return 0 or false when it does not parse.
	/// </summary>
	public class SettingVar {
		private string def;
		private string val;

		public SettingVar(string name, string value) {
			Name = name;
			def = value;
			// A stored value overrides the default. The default is written only by Save, Reset or
			// a setter.
			val = PlayerPrefs.GetString(Name, def);
		}

		public SettingVar(string name, bool value) {
			Name = name;
			def = (value) ? "1" : "0";
			val = PlayerPrefs.GetString(Name, def);
		}

		public SettingVar(string name, int value) {
			Name = name;
			def = value.ToString();
			val = PlayerPrefs.GetString(Name, def);
		}

		public SettingVar(string name, float value) {
			Name = name;
			def = value.ToString();
			val = PlayerPrefs.GetString(Name, def);
		}

		public SettingVar(string name, long value) {
			Name = name;
			def = value.ToString();
			val = PlayerPrefs.GetString(Name, def);
		}

		/// <summary>
		/// Stores the date as its tick count, which drops DateTimeKind; DateTimeUTC and
		/// DateTimeLocal reapply a kind when reading.
		/// </summary>
		public SettingVar(string name, DateTime dateTime) : this(name, dateTime.Ticks) { }

		public string Name {
			get; private set;
		}

		public string Str {
			get { return val; }
		}

		public bool Bool {
			get {
				// Any nonzero integer is true; text that is not an integer, such as "true", reads
				// as false.
				return Int == 0 ? false : true;
			}
		}

		public int Int {
			get {
				int result = 0;
				// A parse failure, including a decimal string such as "0.5", returns 0.
				if (int.TryParse(val, out result)) return result;
				return 0;
			}
		}

		public long Long {
			get {
				long result = 0;
				if (Int64.TryParse(val, out result))
					return result;
				return 0;
			}
		}

		/// <summary>
		/// Formatting uses the current culture; parsing tries the current culture, then the invariant one.
		/// </summary>
		public float Float {
			get {
				float result = 0;
				if (float.TryParse(val, NumberStyles.Float, CultureInfo.CurrentCulture, out result)
					|| float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
					return result;
				return 0;
			}
		}

		public DateTime DateTimeLocal {
			get {
				// When the value is unset or unparsable, Long is 0, which gives DateTime.MinValue.
				return new DateTime(Long, DateTimeKind.Local);
			}
		}

		public DateTime DateTimeUTC {
			get {
				return new DateTime(Long, DateTimeKind.Utc);
			}
		}

		public bool IsSet {
			// Reflects PlayerPrefs, not val, so a var that holds only its unsaved default reports
			// NotSet.
			get { return PlayerPrefs.HasKey(Name); }
		}

		public bool NotSet {
			get { return !IsSet; }
		}

		public void Reset() {
			val = def;
			PlayerPrefs.SetString(Name, val);
		}

		public void SetStr(string _val) {
			val = _val;
			PlayerPrefs.SetString(Name, val);
		}

		public void SetBool(bool _val) {
			val = (_val == true) ? "1" : "0";
			PlayerPrefs.SetString(Name, val);
		}

		public void SetInt(int _val) {
			val = _val.ToString();
			PlayerPrefs.SetString(Name, val);
		}

		public void SetLong(long _val) {
			val = _val.ToString();
			PlayerPrefs.SetString(Name, val);
		}

		public void SetFloat(float _val) {
			val = _val.ToString();
			PlayerPrefs.SetString(Name, val);
		}

		public void SetDateTime(DateTime dateTime) {
			SetLong(dateTime.Ticks);
		}

		public void Save() {
			PlayerPrefs.SetString(Name, val);
		}

		public void Increment() {
			// An unparsable value counts as 0, so Increment then stores 1.
			SetInt(Int + 1);
		}

		public void Decrement() {
			SetInt(Int - 1);
		}
	}
}
