/*
 * Shows up to one value-and-icon slot per serialized item, filled in call order: View writes the
 * slot at _cnt and advances it, and DeInit resets _cnt and hides every slot.
 */
using System.Collections.Generic;
using Common.Models.Reward;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIResorceView : BaseObj
    {
        [SerializeField] private List<UIResourceViewItem> _items;

        private int _cnt;
        
        
        public void View(string value, Sprite icon)
        {
            // Once every slot is used, further values are dropped.
            if (_cnt >= _items.Count)
                return;

            this.gameObject.SetActive(true);
            _items[_cnt].Init(value, icon);
            _cnt++;
            LayoutRebuilder.ForceRebuildLayoutImmediate(this.GetComponent<RectTransform>());
        }
        
        public void DeInit()
        {
            _cnt = 0;
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].DeInit();
            }
        }
        
    }
}
