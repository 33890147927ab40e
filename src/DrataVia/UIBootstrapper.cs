/*
 * Writes a loading progress value straight into an Image's fill amount, which Unity clamps to the
 * 0..1 range.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIBootstrapper : MonoBehaviour
    {

        [SerializeField]
        private Image _progressBar;

        private void Awake()
        {
        }

        public void SetProgress(float progress)
        {
            _progressBar.fillAmount = progress;
        }
    }
}
