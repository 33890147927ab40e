using System.Collections.Generic;
using UnityEngine;

namespace DrataVia
{
	/// <summary>
	/// One ship model's views, named by its template: the battle view "&lt;template&gt;", the menu view
	/// "&lt;template&gt;_Menu", and its sail skins "&lt;template&gt;_Sails_&lt;skin&gt;". Loaded skins are held
	/// until UnloadSkins drops them, so the next unused-asset sweep can free them.
	/// </summary>
	public class ShipViewData
	{
		private readonly string template;
		private readonly Dictionary<SailsSkinType, Texture> skins = new Dictionary<SailsSkinType, Texture>();

		public ShipViewData(string template, bool lackSkins)
		{
			this.template = template;
			LackSkins = lackSkins;
		}

		/// <summary>
		/// Ships flagged so have no skin textures and always show their default sails.
		/// </summary>
		public bool LackSkins { get; private set; }

		public ShipView SpawnBattle(Transform parent)
		{
			return ViewData.Spawn<ShipView>(template, parent).InitInternal(template, this);
		}

		public ShipMenuView SpawnMenu(Transform parent)
		{
			var name = template + "_Menu";
			return ViewData.Spawn<ShipMenuView>(name, parent).InitInternal(name, this);
		}

		/// <summary>
		/// Returns null so the caller clears its reference in one assignment.
		/// </summary>
		public T Despawn<T>(T view) where T : Component
		{
			Boot.Despawn(view.gameObject);
			return null;
		}

		public Texture LoadSkin(SailsSkinType skin)
		{
			Texture texture;
			if (!skins.TryGetValue(skin, out texture))
			{
				texture = Bootstrapper.ResourcesManager.Load<Texture>(template + "_Sails_" + skin);
				skins.Add(skin, texture);
			}
			return texture;
		}

		public void UnloadSkins()
		{
			skins.Clear();
		}
	}
}
