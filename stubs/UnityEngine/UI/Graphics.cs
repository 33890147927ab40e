// Stand-in for the Unity engine: UnityEngine.UI graphics (Graphic, Image, RawImage, Text); nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class VertexHelper
	{
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public bool raycastTarget { get; set; } = true;
		public virtual Material material { get; set; }
		public RectTransform rectTransform => transform as RectTransform;
		public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

		// The fade runs on the renderer, so color keeps its value, as in the engine.
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { }

		protected virtual void UpdateMaterial() { }
		protected virtual void OnPopulateMesh(VertexHelper vh) { }
	}

	public class Image : Graphic
	{
		public enum Type { Simple, Filled }
		public enum FillMethod { Horizontal, Radial360 }

		Sprite m_OverrideSprite;
		float m_FillAmount = 1f;

		public Sprite sprite { get; set; }
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

		// Blank sprites carry no pixel size, so the rect keeps its size.
		public void SetNativeSize() { }
	}

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
	}

	public class Text : Graphic
	{
		string m_Text = "";

		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}
}
