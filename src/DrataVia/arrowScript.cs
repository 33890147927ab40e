/*
 * Recolours one UI arrow image with one of three inspector-set colours, picked by a numeric state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class arrowScript : MonoBehaviour
    {
        [SerializeField] private Color _normal;
        [SerializeField] private Color _halfActive;
        [SerializeField] private Color _active;
        [SerializeField] private Image _arrowImage;

        public void ChangeArrowState(int state)
        {
            // States 1, 2 and 3 select normal, half-active and active; any other value leaves the
            // colour unchanged.
            switch (state)
            {
                case 1:
                    _arrowImage.color = _normal;
                    break;
                case 2:
                    _arrowImage.color = _halfActive;
                    break;
                case 3:
                    _arrowImage.color = _active;
                    break;
            }
        }
    }
}
