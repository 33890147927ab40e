/*
 * A list element with a cached RectTransform, content that can be applied to it and a settable
 * content index.
 */
using UnityEngine;

public interface IScrollableListElement
{
    RectTransform CachedRectTransform { get; }

    void Apply(object content);

    int ContentIndex { get; set; }
}
