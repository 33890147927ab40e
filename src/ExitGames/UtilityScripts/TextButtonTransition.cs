/*
 * Swaps the colour of the attached Text between HoverColor and NormalColor as the pointer enters
 * and leaves it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ExitGames.UtilityScripts
{
    [RequireComponent(typeof(Text))]
    public class TextButtonTransition : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private Text _text;

        public Color NormalColor = Color.white;
        public Color HoverColor = Color.black;

        public void Awake()
        {
            // Cached in Awake; RequireComponent adds a Text if missing, so the handlers can use it
            // directly.
            _text = this.GetComponent<Text>();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _text.color = HoverColor;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _text.color = NormalColor;
        }
    }
}
