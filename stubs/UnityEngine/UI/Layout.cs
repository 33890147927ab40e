// Stand-in for the Unity engine: layout components, Canvas, CanvasGroup and RectTransformUtility; layout is not computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : UIBehaviour
	{
		public float minWidth { get; set; } = -1f;
		public float preferredWidth { get; set; } = -1f;
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour
	{
	}

	public class HorizontalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
	}

	public class GridLayoutGroup : LayoutGroup
	{
	}

	public static class LayoutRebuilder
	{
		/// <summary>
		/// Empty in this stub, so sizes stay as they were set; Unity recomputes the layout under
		/// the root at once.
		/// </summary>
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
	}
}

namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
	}

	public static class RectTransformUtility
	{
		// The rects of trans and its active children, in trans's own space.
		public static Bounds CalculateRelativeRectTransformBounds(Transform trans)
		{
			RectTransform[] rects = trans.GetComponentsInChildren<RectTransform>();
			if (rects.Length == 0)
				return new Bounds(Vector3.zero, Vector3.zero);
			Bounds b = new Bounds(trans.InverseTransformPoint(rects[0].TransformPoint(rects[0].rect.min)), Vector3.zero);
			foreach (RectTransform r in rects)
			{
				Rect rc = r.rect;
				foreach (Vector2 corner in new[] { rc.min, rc.max, new Vector2(rc.xMin, rc.yMax), new Vector2(rc.xMax, rc.yMin) })
					b.Encapsulate(trans.InverseTransformPoint(r.TransformPoint(corner)));
			}
			return b;
		}
	}
}
