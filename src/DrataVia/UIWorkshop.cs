using UnityEngine;
using UnityEngine.UI;
using Warship.Models.State.ShipState;

namespace DrataVia
{
	/// <summary>
	/// The workshop screen for the current ship, in tabs: hull, sail and wheel (a timed upgrade, or
	/// its finish at once for the instant price), cannons and falconets (a paid chance roll per
	/// characteristic, the premium gun bought and installed) and paint (the sails and flags shop).
	/// UIRoot picks the tab it opens on (hull, sail or default) before showing it; buys made from it
	/// that fall short of money end in NoMoney.
	/// </summary>
	public class UIWorkshop : BaseUI
	{
		// The parts by tab, as the actions and as UIShipInfo name them, and the gun characteristics.
		private static readonly string[] Parts = { "hull", "sail", "handweel" };
		private static readonly string[] PartTypes = { "Hull", "Sail", "HandWheel" };
		private static readonly string[] Chars = { "damage", "range", "reload" };
		private static readonly string[] CharTypes = { "Dmg", "Range", "Reload" };
		private const int CannonsTab = 3, FalconetTab = 4, PaintTab = 5;

		[SerializeField] private Button hullButton, sailButton, wheelButton, cannonsButton, falconetButton, paintButton, backButton;
		[SerializeField] private Button upStaffButton, skipStaffButton;
		[SerializeField] private Button standartCannonsButton, premiumCannonsButton, standartFalconetsButton, premiumFalconetsButton, buyPremiumButton;
		[SerializeField] private Button upDmgButton, upRangeButton, upReloadButton;
		[SerializeField] private GameObject staffPanel, gunsPanel;
		[SerializeField] private Text partLevel, partPrice, skipPrice, timer;
		[SerializeField] private Text damageLevel, damagePrice, rangeLevel, rangePrice, reloadLevel, reloadPrice, premiumPrice;
		[SerializeField] private UICustomization customization;

		private readonly UIShipInfo info = new UIShipInfo();
		private int tab;
		private string mount;
		private string gun;
		// Whether the part on screen was upgrading at the last refresh, so the end of its timer is seen.
		private bool upgrading;

		private CrutchWorkshopState OpenState { get; set; }

		public void SetOpenState(CrutchWorkshopState state)
		{
			OpenState = state;
		}

		protected override void OnSpawn()
		{
			App.UIManager.Bind(hullButton, UIEnums.UIWorkshop_UpgradeHull, () => Select(0));
			App.UIManager.Bind(sailButton, UIEnums.UIWorkshop_UpgradeSail, () => Select(1));
			App.UIManager.Bind(wheelButton, UIEnums.UIWorkshop_UpgradeWheel, () => Select(2));
			App.UIManager.Bind(cannonsButton, UIEnums.UIWorkshop_UpgradeCannons, () => SelectGun("main", null));
			App.UIManager.Bind(falconetButton, UIEnums.UIWorkshop_UpgradeFalconet, () => SelectGun("support", null));
			App.UIManager.Bind(paintButton, UIEnums.UIWorkshop_UpgradePaint, () => Select(PaintTab));
			App.UIManager.Bind(backButton, UIEnums.UIWorkshop_backbutton, () => App.UI.ShowMainMenu());
			App.UIManager.Bind(upStaffButton, UIEnums.UIWorkshop_upStaff, () => UpgradePart(false));
			App.UIManager.Bind(skipStaffButton, UIEnums.UIWorkshop_skipStaff, () => UpgradePart(true));
			App.UIManager.Bind(standartCannonsButton, UIEnums.UIWorkshop_StandartCannonsButton, () => SelectGun("main", Constants.GunsMainNormal));
			App.UIManager.Bind(premiumCannonsButton, UIEnums.UIWorkshop_PremiumCannonsButton, () => SelectGun("main", Constants.GunsMainPremium));
			App.UIManager.Bind(standartFalconetsButton, UIEnums.UIWorkshop_StandartFalconets, () => SelectGun("support", Constants.GunsSupportNormal));
			App.UIManager.Bind(premiumFalconetsButton, UIEnums.UIWorkshop_PremiumFalconets, () => SelectGun("support", Constants.GunsSupportPremium));
			App.UIManager.Bind(buyPremiumButton, UIEnums.UIWorkshop_BuyPremiumCannon, BuyPremium);
			App.UIManager.Bind(upDmgButton, UIEnums.UIWorkshop_UpDmg, () => UpgradeChar(0));
			App.UIManager.Bind(upRangeButton, UIEnums.UIWorkshop_upRange, () => UpgradeChar(1));
			App.UIManager.Bind(upReloadButton, UIEnums.UIWorkshop_upReload, () => UpgradeChar(2));
			customization.Init();
		}

		protected override void OnShow()
		{
			Select(OpenState == CrutchWorkshopState.Sail ? 1 : 0);
			Boot.OnSecondTick += Tick;
		}

		protected override void OnHide()
		{
			Boot.OnSecondTick -= Tick;
			customization.Hide();
		}

		/// <summary>
		/// Tells the player the money of this kind is short and offers that page of the bank.
		/// </summary>
		public void NoMoney(string kind)
		{
			App.UI.DialogWindow.ShowMessageLink(Boot.Localization.Get("popup_nomoney_description"),
				Boot.Localization.Get("popup_nomoney_ref"), () => App.UI.ShowBank(kind));
		}

		private void Select(int tab)
		{
			this.tab = tab;
			staffPanel.SetActive(tab < CannonsTab);
			gunsPanel.SetActive(tab == CannonsTab || tab == FalconetTab);
			customization.SetShow(tab == PaintTab);
			Refresh();
		}

		/// <summary>
		/// Shows a gun of the mount (null: the installed one) and installs it when the ship has it.
		/// </summary>
		private void SelectGun(string mount, string gun)
		{
			int ship = App.Backend.CurrentShip;
			string installed = App.Backend.PlayerData.Read<string>(string.Format("ships/{0}/{1}/installed", ship, mount));
			this.mount = mount;
			this.gun = gun ?? installed;
			if (this.gun != installed)
				App.Backend.Actions.Ships.Part.InstallPart(App.Backend.PlayerData, ship, mount, this.gun);
			Select(mount == "main" ? CannonsTab : FalconetTab);
		}

		private void Tick(int second)
		{
			if (upgrading && !info.isOnUpgrade(App.Backend.CurrentShip, PartTypes[tab]))
				App.EventsManager.Raise(EventLogic.UpgradeTimeEnd);
			Refresh();
		}

		private void Refresh()
		{
			int ship = App.Backend.CurrentShip;
			var data = App.Backend.PlayerData;
			info.SetNextAndCurrentLvlsOfUpgrades(ship);
			upgrading = tab < CannonsTab && info.isOnUpgrade(ship, PartTypes[tab]);
			if (tab < CannonsTab)
			{
				var part = data.Read<PartLevelState>(string.Format("ships/{0}/{1}", ship, Parts[tab]));
				partLevel.text = part.GetLevel(data).ToString();
				partPrice.text = info.GetUpgradePrice(PartTypes[tab], ship).Value.ToString();
				upStaffButton.gameObject.SetActive(!upgrading);
				skipStaffButton.gameObject.SetActive(upgrading);
				timer.gameObject.SetActive(upgrading);
				if (upgrading)
				{
					timer.text = (part.Time.Value - data.Now).ToString(@"hh\:mm\:ss");
					skipPrice.text = info.GetUpgradePrice(PartTypes[tab], ship, true).Value.ToString();
				}
			}
			else if (tab < PaintTab)
			{
				ShowChar(0, damageLevel, damagePrice);
				ShowChar(1, rangeLevel, rangePrice);
				ShowChar(2, reloadLevel, reloadPrice);
				// CheckPremiumCannonsAviability: 1 has the premium cannons, 2 the premium falconets, 3 both.
				bool bought = (info.CheckPremiumCannonsAviability(ship) & (mount == "main" ? 1 : 2)) != 0;
				buyPremiumButton.gameObject.SetActive(!bought);
				premiumPrice.gameObject.SetActive(!bought);
				if (!bought)
					premiumPrice.text = info.GetUpgradePrice(Premium(), ship).Value.ToString();
			}
		}

		private void ShowChar(int i, Text level, Text price)
		{
			level.text = App.Backend.PlayerData.Read<int>(string.Format("ships/{0}/{1}/{2}/{3}/level", App.Backend.CurrentShip, mount, gun, Chars[i])).ToString();
			price.text = info.GetUpgradePrice(gun + "." + CharTypes[i], App.Backend.CurrentShip).Value.ToString();
		}

		private string Premium()
		{
			return mount == "main" ? Constants.GunsMainPremium : Constants.GunsSupportPremium;
		}

		/// <summary>
		/// Whether the purse holds the price of this upgrade (UIShipInfo's name for it); otherwise NoMoney.
		/// </summary>
		private bool Enough(string type, bool instant)
		{
			var price = info.GetUpgradePrice(type, App.Backend.CurrentShip, instant);
			if (price.Check(App.Backend.PlayerData))
				return true;
			NoMoney(price.Kind);
			return false;
		}

		/// <summary>
		/// Starts the upgrade of the part on screen, or finishes its running upgrade at once.
		/// </summary>
		private void UpgradePart(bool instant)
		{
			int ship = App.Backend.CurrentShip;
			if (!Enough(PartTypes[tab], instant) || !App.Backend.Actions.Ships.Upgrade.UpgradePart(App.Backend.PlayerData, ship, Parts[tab]).Success)
				return;
			if (instant)
			{
				App.EventsManager.Raise(EventLogic.SkipStaff);
			}
			else
			{
				AnalyticsData.ShipUpgradeStart(App.Backend.Ships[ship].Name, Parts[tab], App.Backend.PlayerData.Read<int>(string.Format("ships/{0}/{1}/level", ship, Parts[tab])));
				App.EventsManager.Raise(EventLogic.UpStaff);
			}
			Refresh();
		}

		/// <summary>
		/// Pays for the next level of a characteristic of the gun on screen and rolls its chance.
		/// </summary>
		private void UpgradeChar(int i)
		{
			int ship = App.Backend.CurrentShip;
			if (!Enough(gun + "." + CharTypes[i], false))
				return;
			bool success = App.Backend.Actions.Ships.Upgrade.UpgradeWeapon(App.Backend.PlayerData, ship, mount, gun, Chars[i]).Success;
			AnalyticsData.CannonUpgradeResult(success, App.Backend.Ships[ship].Name, gun, Chars[i],
				App.Backend.PlayerData.Read<int>(string.Format("ships/{0}/{1}/{2}/{3}/level", ship, mount, gun, Chars[i])));
			Refresh();
		}

		private void BuyPremium()
		{
			string premium = Premium();
			if (Enough(premium, false) && App.Backend.Actions.Ships.Part.BuyPremiumPart(App.Backend.PlayerData, App.Backend.CurrentShip, mount, premium).Success)
				SelectGun(mount, premium);
		}
	}
}
