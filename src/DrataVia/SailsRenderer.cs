/*
 * Animates one blend shape of a skinned mesh between max and min, and sets shader properties on
 * the renderer's material. SetEnabled only picks the target; Update must run every frame to move
 * the weight toward it.
 */
using UnityEngine;

using System;

namespace DrataVia {
	public class SailsRenderer {
		private SkinnedMeshRenderer renderer;
		private Int32 blendShapeIndex;
		private float min;
		private float max;
		private float speed;
		private bool enabled;
		private float value;

		public SailsRenderer(SkinnedMeshRenderer renderer, Int32 blendShapeIndex, float min, float max, float speed) {
			this.renderer = renderer;
			this.blendShapeIndex = blendShapeIndex;
			this.min = min;
			this.max = max;
			this.speed = speed;
			this.enabled = false;
			// Starts at max, which is the disabled target, so nothing moves until
			// SetEnabled(true).
			this.value = max;
			this.renderer.SetBlendShapeWeight(blendShapeIndex, this.value);
		}

		public SkinnedMeshRenderer Renderer {
			get { return renderer; }
		}

		public void SetCutoff(float value) {
			renderer.material.SetFloat(Constants.Shader_Cutoff, value);
		}

		public void SetTexture(Texture tex) {
			renderer.material.SetTexture(Constants.Shader_MainTex, tex);
		}

		public void SetEnabled(bool enabled) {
			this.enabled = enabled;
		}

		public void Update() {
			// Moves at most speed × deltaTime per call, clamped to the range. For example, speed
			// 100 with a 0.02 s frame steps 2 units, toward min when enabled and toward max
			// otherwise.
			value = Mathf.Clamp(Mathf.MoveTowards(value, enabled ? min : max, speed * Time.deltaTime), min, max);
			renderer.SetBlendShapeWeight(blendShapeIndex, value);
		}
	}
}
