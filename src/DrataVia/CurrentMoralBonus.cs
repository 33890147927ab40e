/*
 * View holder exposing a multiplier label and a border image.
 */
namespace DrataVia
{
    using UnityEngine;
    using UnityEngine.UI;

    public class CurrentMoralBonus : BaseBehaviour
    {
        public Text currentMultValue;
        public Image Border;
    }
}
