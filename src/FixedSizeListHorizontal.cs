/*
 * Horizontal recycling list in which a fixed pool of element views shows a longer content list
 * inside a ScrollRect. Init takes the pool and computes the viewport bounds. Reset binds the first
 * pool views to content items, hides the spare views and starts listening for scroll changes.
 * While scrolling, OnDrag moves the view that left one edge to the other end and rebinds it to the
 * next or previous content index. It also grows or shrinks the layout width so the container keeps
 * its scroll extent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class FixedSizeListHorizontal : MonoBehaviour
{
	[SerializeField]
	private ScrollRect ScrollRectComponent;
	[SerializeField]
	private RectTransform Viewport;
	[SerializeField]
	private RectTransform ListContainer;
	[SerializeField]
	private LayoutElement SizeFitter;
	[SerializeField]
	private RectTransform LeftViewportBound;
	[SerializeField]
	private RectTransform RightViewportBound;

	float _prevScrollPosition;
	float _veryLeftX;
	float _veryRightX;

	List<GameObject> _elementsGO;
	/// <summary>
	/// The pool is kept in on-screen order, because OnDrag rotates this list whenever it moves a
	/// view from one end to the other.
	/// </summary>
	List<IScrollableListElement> _elements;
	/// <summary>
	/// The pool size, which is the most content items shown at once.
	/// </summary>
	int _displayElementsMaxCount;
	int _displayElementsActualCount;

	public List<IUICustomizationElementContent> LoadedContent { get; private set; }

	public void Init(List<IScrollableListElement> elements)
	{
		_elements = elements;
		_displayElementsMaxCount = elements.Count;
		_elementsGO = new List<GameObject>();
		_veryLeftX = LeftViewportBound.anchoredPosition.x;
		// Right limit in container terms: the viewport width plus the right bound's x offset.
		_veryRightX = Viewport.sizeDelta.x + RightViewportBound.anchoredPosition.x;
	}

	public void Reset(List<IUICustomizationElementContent> loadedContent)
	{
		LoadedContent = loadedContent;

		ScrollRectComponent.onValueChanged.RemoveListener(OnDrag);

		SizeFitter.preferredWidth = SizeFitter.minWidth = 0;
		ScrollRectComponent.normalizedPosition = new Vector2(0, 0);
		_prevScrollPosition = ListContainer.anchoredPosition.y;
		// Content shorter than the pool uses only that many views, so 8 views with 5 items shows 5
		// and hides 3.
		_displayElementsActualCount = Mathf.Min(_displayElementsMaxCount, LoadedContent.Count);

		_elementsGO.Clear();

		for (int i = 0; i < _displayElementsActualCount; ++i)
		{
			var elementGO = _elements[i].CachedRectTransform.gameObject;
			elementGO.SetActive(true);
			_elementsGO.Add(elementGO);
			var element = _elements[i];
			var rect = elementGO.GetComponent<RectTransform>();

			element.ContentIndex = i;
			element.Apply(LoadedContent[i]);
			rect.SetParent(ListContainer);
			// Places the views in content order, starting at sibling 1.
			rect.SetSiblingIndex(i + 1);
			rect.localScale = Vector3.one;
		}

		if (_displayElementsActualCount < _displayElementsMaxCount)
		{
			for (int i = _displayElementsActualCount; i < _displayElementsMaxCount; ++i)
			{
				_elements[i].CachedRectTransform.gameObject.SetActive(false);
			}
		}

		// All listeners are cleared before OnDrag is added again, so repeated Reset calls don't
		// stack handlers.
		ScrollRectComponent.onValueChanged.RemoveAllListeners();
		ScrollRectComponent.onValueChanged.AddListener(OnDrag);
	}

	public void ApplyOnIndex(int idx, object data)
	{
		_elements[idx].Apply(data);
	}

	void OnDrag(Vector2 newValue)
	{
		if (_elements.Count == 0)
		{
			return;
		}

		// Direction comes from the change in container x since the last call; a decrease means the
		// content moves left and reveals items on the right.
		var isDirToLeft = (ListContainer.anchoredPosition.x - _prevScrollPosition) < 0;
		_prevScrollPosition = ListContainer.anchoredPosition.x;

		if (isDirToLeft)
		{
			// Right edge of the leftmost view, shifted by the container offset, minus the added
			// padding width, plus a 10-unit margin. Once this passes the left bound, the view is
			// off screen.
			float veryLeftElPos = _elements[0].CachedRectTransform.anchoredPosition.x
								  + _elements[0].CachedRectTransform.sizeDelta.x
								  - SizeFitter.minWidth + ListContainer.anchoredPosition.x + 10;

			if (veryLeftElPos < _veryLeftX)
			{
				var firstEl = _elements[0];
				var lastEl = _elements.GetLast();

				// Recycling happens only while content remains after the last view. If the last
				// view shows index 7, the first view takes 8, moves to the end and the padding
				// grows by its width.
				if (lastEl.ContentIndex < LoadedContent.Count - 1)
				{
					var test = lastEl.ContentIndex + 1;
					firstEl.ContentIndex = test;
					firstEl.Apply(LoadedContent[test]);
					SizeFitter.preferredWidth += firstEl.CachedRectTransform.sizeDelta.x;
					SizeFitter.minWidth = SizeFitter.preferredWidth;
					// Taking the last view's sibling index places the recycled view after that
					// view in the layout.
					firstEl.CachedRectTransform.SetSiblingIndex(_elements.GetLast().CachedRectTransform.GetSiblingIndex());
					_elements.RemoveAt(0);
					_elements.Add(firstEl);
				}
			}
		}
		else
		{
			float veryRightElPos = _elements.GetLast().CachedRectTransform.anchoredPosition.x - SizeFitter.minWidth + ListContainer.anchoredPosition.x;

			if (veryRightElPos > _veryRightX)
			{
				var lastEl = _elements.GetLast();
				var firstEl = _elements[0];

				// Mirror case: while content exists before the first view, the rightmost view
				// takes the previous index, moves in front of the first view and the padding
				// shrinks by its width.
				if (firstEl.ContentIndex > 0)
				{
					var test = firstEl.ContentIndex - 1;
					lastEl.ContentIndex = test;
					lastEl.Apply(LoadedContent[test]);
					lastEl.CachedRectTransform.SetSiblingIndex(firstEl.CachedRectTransform.GetSiblingIndex());
					SizeFitter.preferredWidth -= lastEl.CachedRectTransform.sizeDelta.x;
					SizeFitter.minWidth = SizeFitter.preferredWidth;
					_elements.RemoveAt(_elements.Count - 1);
					_elements.Insert(0, lastEl);
				}
			}
		}
	}
}
