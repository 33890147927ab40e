/*
 * Drives a ship's sails across all LOD children, with each LOD's first skinned renderer wrapped
 * once per speed level. SailsViewSettings supplies the shape range and speed passed to every
 * wrapper. Init builds the groups and starts at speed 0; SetSpeedIndex toggles groups, and the
 * texture, color, cutoff and Update calls fan out to every wrapper.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Warship.Runtime.Entity.Plain;

namespace DrataVia
{

	[Serializable]
	public class SailsViewSettings
	{
		public bool combined;
		public float shapeMin;
		public float shapeMax = 100;
		public float shapeSpeed = 100;
		public Vector2 cutoffRange = new Vector2(0f, 0.99f);
	}

	public class ShipSailsCombined : BaseBehaviour, IShipSails
	{
		public Texture DefaultTexture { get; private set; }

		private const int MaxSpeed = 3;

		/// <summary>
		/// Starts at -1 so the first SetSpeedIndex(0) from Init is not skipped by the equality
		/// check.
		/// </summary>
		private int speedIndex = -1;
		public int SpeedIndex => speedIndex;

		List<List<SailsRenderer>> sails = new List<List<SailsRenderer>>();

		public IShipSails Init(ShipView view)
		{
			for (int i = 0; i < view.lods.childCount; i++)
			{
				var sailsRenderer = view.lods.GetChild(i).GetComponentInChildren<SkinnedMeshRenderer>();
				if (DefaultTexture == null)
				{
					// The default texture is read from the first LOD's renderer only.
					DefaultTexture = sailsRenderer.sharedMaterial.GetTexture(Constants.Shader_MainTex);
				}

				for (int lvlIndex = 0; lvlIndex < MaxSpeed; lvlIndex++)
				{
					while (sails.Count < lvlIndex + 1) sails.Add(new List<SailsRenderer>());

					sails[lvlIndex].Add(new SailsRenderer(sailsRenderer, lvlIndex,
						view.sailsSettings.shapeMin, view.sailsSettings.shapeMax, view.sailsSettings.shapeSpeed));
				}

			}
			SetSpeedIndex(0);
			return this;
		}

		public void SetCutoff(float value)
		{
			for (int i = 0; i < sails.Count; i++)
			{
				for (int k = 0; k < sails[i].Count; k++)
				{
					sails[i][k].SetCutoff(value);
				}
			}
		}

		public void SetTexture(Texture tex)
		{
			for (int i = 0; i < sails.Count; i++)
			{
				for (int k = 0; k < sails[i].Count; k++)
				{
					sails[i][k].SetTexture(tex);
				}
			}
		}


		public void SetColor(Color sailsColor)
		{
			for (int i = 0; i < sails.Count; i++)
			{
				for (int k = 0; k < sails[i].Count; k++)
				{
					sails[i][k].Renderer.material.color = sailsColor;
				}
			}
		}

		public void SetSpeedIndex(int set)
		{
			if (speedIndex == set) return;
			speedIndex = set;
			
			for (int lvlIndex = 0; lvlIndex < sails.Count; lvlIndex++)
			{
				for (int i = 0; i < sails[lvlIndex].Count; i++)
				{
					// A group is enabled when its level is below the speed index: speed 2 enables
					// levels 0 and 1, and speed 0 disables all.
					sails[lvlIndex][i].SetEnabled(speedIndex > lvlIndex);
				}
			}
		}

		public void Update()
		{
			for (int i = 0; i < sails.Count; i++)
			{
				for (int k = 0; k < sails[i].Count; k++)
				{
					sails[i][k].Update();
				}
			}
		}

	}

}
