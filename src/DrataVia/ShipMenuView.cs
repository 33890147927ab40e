/*
 * A menu display of a ship model that swaps sail textures and flag materials. Awake caches the
 * skinned renderers under lods and flags and the sails' default texture; InitInternal names,
 * resets and enables the view, and Deinit returns it through its view data. SetFoamParent may move
 * the foam object elsewhere, so Deinit reparents it back first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrataVia
{
	public class ShipMenuView : BaseBehaviour
	{
		public Transform lods;
		public Transform guns;
		public Transform sails;
		public Transform hulls;
		public Transform flags;
		public Transform foam;

		private Texture defaultSailsSkin;
		private ShipViewData viewData;

		public float camFrontDist = 40;
		public float shipHeightMax = 35;
		public float pivotOffset = 3.5f;
		
		private List<SkinnedMeshRenderer> sailsRenderers = new List<SkinnedMeshRenderer>();
		private List<SkinnedMeshRenderer> flagsRenderers = new List<SkinnedMeshRenderer>();

		private void Awake()
		{
			lods.GetComponentsInChildren(sailsRenderers);
			flags.GetComponentsInChildren(flagsRenderers);
			// Requires at least one skinned renderer under lods, since index 0 is read
			// unconditionally.
			defaultSailsSkin = sailsRenderers[0].sharedMaterial.GetTexture(Constants.Shader_MainTex);
		}

		public ShipMenuView InitInternal(string name, ShipViewData viewData)
		{
			this.name = name;
			this.viewData = viewData;
			this.transform.localPosition = Vector3.zero;
			this.transform.localRotation = Quaternion.identity;
			this.Enable();
			return this;
		}

		public ShipMenuView SetFoamParent(Transform foamParent)
		{
			foam.SetParent(foamParent, false);
			foam.localPosition = Vector3.zero;
			foam.localRotation = Quaternion.identity;
			return this;
		}

		public ShipMenuView Deinit()
		{
			Disable();
			foam.SetParent(transform, false);
			foam.localPosition = Vector3.zero;
			foam.localRotation = Quaternion.identity;
			return viewData.Despawn(this);
		}

		public void SetSailsSkin(SailsSkinType skin)
		{
			Texture texture;
			// Falls back to the cached default texture when the default skin is requested or the
			// view data has no skins.
			if (skin == SailsSkinType.Default || viewData.LackSkins)
			{
				texture = defaultSailsSkin;
			}
			else
			{
				texture = viewData.LoadSkin(skin);
			}
			for (int i = 0; i < sailsRenderers.Count; i++)
			{
				// Accessing .material gives each renderer its own material instance, so the shared
				// sail material is left unchanged.
				sailsRenderers[i].material.SetTexture(Constants.Shader_MainTex, texture);
			}
		}

		public void SetFlag(FlagType flag)
		{
			for (int i = 0; i < flagsRenderers.Count; i++)
			{
				App.ViewData.FillMaterialFlag(flagsRenderers[i].material, flag);
			}
		}
	}

}
