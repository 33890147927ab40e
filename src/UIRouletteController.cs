/*
 * Scrolls a horizontal row of preview items endlessly to the left. Hide moves the row by _speed
 * per second; once the first child has fully passed, Next moves that child to the end and shifts
 * the row right by its width plus spacing. SpawnItem adds items (with an optional copy), StartAnim
 * resets and starts the loop, and DespawnAll stops it and returns the items.
 */
using System.Collections;
using System.Collections.Generic;
using DrataVia;
using UnityEngine;
using UnityEngine.UI;

public class UIRouletteController : MonoBehaviour
{
    [SerializeField] private float _speed;
    [SerializeField] private bool _duplicate;

    private RectTransform _rt;
    private HorizontalLayoutGroup _hlg;
    private float _spacing;
    private float _width;
    private Vector2 _step;
    private Coroutine _coroutine;
    private bool _despawned;
    private List<DrataVia.UIChestContentPrfb> _items = new List<DrataVia.UIChestContentPrfb>();

    private void Awake()
    {
        _rt = GetComponent<RectTransform>();
        _hlg = GetComponent<HorizontalLayoutGroup>();
        _spacing = _hlg.spacing;
        // _step is fixed here, so later changes to _speed have no effect.
        _step = new Vector2(_speed, 0);
    }

    public void DespawnAll()
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }
        for (int i = 0; i < _items.Count; i++)
        {
            _items[i].Despawn();
        }
        _despawned = true;
        _items.Clear();
    }

    public void SpawnItem(Sprite icon, string description, float width)
    {
        int cnt = transform.childCount;
        var spawn = Boot.Spawn<DrataVia.UIChestContentPreviewPrfb>(transform);
        spawn.Init(icon, description, width);
        spawn.transform.SetParent(transform);
        spawn.gameObject.SetActive(true);
        _items.Add(spawn);
        if (!_duplicate) return;
        // With _duplicate, the item moves to the middle and its copy to the end: after A then B
        // the order is A, B, A', B', so each half holds the same sequence.
        spawn.transform.SetSiblingIndex(transform.childCount / 2);
        var spawn2 = Boot.Spawn<DrataVia.UIChestContentPreviewPrfb>(transform);
        spawn2.Init(spawn.Icon, spawn.Description, spawn.SizeDelta.x);
        spawn2.gameObject.SetActive(true);
        spawn2.transform.SetSiblingIndex(transform.childCount);
        _items.Add(spawn2);
    }

    public void StartAnim()
    {
        gameObject.SetActive(true);
        _despawned = false;
        _rt.anchoredPosition = Vector2.zero;
        // Starts shifted right by 110 plus spacing plus _width (0 on the first start), and rotates
        // the first child to the end.
        Next(new Vector2(110f, 0f));
        _coroutine = StartCoroutine(Hide());
    }

    private void Next(Vector2 val)
    {
        if (_despawned) return;
        // Shifts by the width of the child that just scrolled past, then reads the new first
        // child's width as the next threshold.
        _rt.anchoredPosition = val - new Vector2(-(_width + _spacing), 0f);
        var child = transform.GetChild(0).GetComponent<Transform>();
        child.SetSiblingIndex(transform.childCount);
        RectTransform rt = transform.GetChild(0).GetComponent<RectTransform>();
        _width = rt.sizeDelta.x;
    }

    private IEnumerator Hide()
    {
        WaitForEndOfFrame frame = new WaitForEndOfFrame();
        while (true)
        {
            if (_rt.anchoredPosition.x > -(_width + _spacing))
            {
                _rt.anchoredPosition -= _step * Time.deltaTime;
            }
            else
            {
                Next(_rt.anchoredPosition - _step * Time.deltaTime);
            }

            yield return frame;
        }
    }
}
