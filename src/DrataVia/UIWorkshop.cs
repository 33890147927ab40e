namespace DrataVia
{
	/// <summary>
	/// The workshop screen. UIRoot picks the tab it opens on (hull, sail or default) before showing
	/// it; buys made from it that fall short of money end in NoMoney.
	/// </summary>
	public class UIWorkshop : BaseUI
	{
		private CrutchWorkshopState OpenState { get; set; }

		public void SetOpenState(CrutchWorkshopState state)
		{
			OpenState = state;
		}

		/// <summary>
		/// Tells the player the money of this kind is short and offers that page of the bank.
		/// </summary>
		public void NoMoney(string kind)
		{
			App.UI.DialogWindow.ShowMessageLink(Boot.Localization.Get("popup_nomoney_description"),
				Boot.Localization.Get("popup_nomoney_ref"), () => App.UI.ShowBank(kind));
		}
	}
}
