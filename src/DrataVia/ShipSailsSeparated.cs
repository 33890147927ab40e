/*
 * Drives a ship's sails across LOD children, grouping the k-th skinned renderer of each LOD into
 * group k, with every wrapper at level 0. Init builds the groups and starts at speed 0;
 * SetSpeedIndex toggles groups, and the texture, color, cutoff and Update calls fan out to every
 * wrapper.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Warship.Runtime.Entity.Plain;

namespace DrataVia
{

	public class ShipSailsSeparated : BaseBehaviour, IShipSails
	{
		public Texture DefaultTexture { get; private set; }
		
		/// <summary>
		/// Starts at -1 so Init's SetSpeedIndex(0) runs and disables every group.
		/// </summary>
		private int speedIndex = -1;
		public int SpeedIndex => speedIndex;

		List<List<SailsRenderer>> sails = new List<List<SailsRenderer>>();

		public IShipSails Init(ShipView view)
		{
			for (int i = 0; i < view.lods.childCount; i++)
			{
				var renderers = view.lods.GetChild(i).GetComponentsInChildren<SkinnedMeshRenderer>();
				for (int rendererIndex = 0; rendererIndex < renderers.Length; rendererIndex++)
				{
					var sailsRenderer = renderers[rendererIndex];

					// The default texture is read from the first renderer found.
					if (DefaultTexture == null)
					{
						DefaultTexture = sailsRenderer.sharedMaterial.GetTexture(Constants.Shader_MainTex);
					}

					while (sails.Count < rendererIndex + 1) sails.Add(new List<SailsRenderer>());

					sails[rendererIndex].Add(new SailsRenderer(sailsRenderer, 0,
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
					// Group k is enabled when k is below the speed index, so speed 2 shows the
					// first two renderer groups of every LOD.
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
