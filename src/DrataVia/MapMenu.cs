/*
 * Shows one chosen ship in the menu map: ViewShip discards any earlier view, spawns the ship under
 * its slot, shifts it back by its pivot offset, aims the menu camera, then applies the ship's
 * stored flag and sails; unloading discards the view.
 */
using UnityEngine;

namespace DrataVia
{
	public class MapMenu : MapBase
	{
		[SerializeField]
		private Transform shipSlot;

		[SerializeField]
		private Transform foamSlot;

		protected override void OnLoad ()
		{
			base.OnLoad ();
		}

		protected override void OnUnload()
		{
			base.OnUnload ();
			DeinitView ();
		}

		void DeinitView ()
		{
			if (view != null) {
				// Deinit's return value replaces the field.
				view = view.Deinit ();
			}
			viewedShip = -1;
		}

		private ShipMenuView view;

		private int viewedShip = -1;

		public void ViewShip(int id)
		{
			DeinitView ();
			view = App.ViewData.SpawnMenuShip (id, shipSlot).SetFoamParent (foamSlot);
			viewedShip = id;

			view.transform.position -= Vector3.forward * view.pivotOffset;

			App.MenuCamera.SetTarget (view.camFrontDist, view.shipHeightMax, true);

			SetShipFlag(BackendEx.GetShipFlag(id));
			SetShipSails(BackendEx.GetShipSkin(id));
		}

		/// <summary>
		/// Needs a view from ViewShip first.
		/// </summary>
		public void SetShipFlag(FlagType flag)
		{
			view.SetFlag (flag);
		}

		public void SetShipSails(SailsSkinType skin)
		{
			view.SetSailsSkin (skin);
		}
	}

}
