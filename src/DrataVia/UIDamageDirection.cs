/*
 * Shows a damage-direction marker: each Damage call restarts the attached animation and turns the
 * pivot toward the given angle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIDamageDirection : BaseUI
    {
        [SerializeField]
        private Transform pivot;
        [SerializeField]
        private Image image;

        private Animation anim;
        private RectTransform rcTransform;

        private void Awake()
        {
            anim = GetComponent<Animation>();
            rcTransform = pivot.GetComponent<RectTransform>();
        }

        private void OnEnable()
        {
            // The image starts fully transparent each time the object is enabled.
            image.color = new Color(255, 255, 255, 0);
        }

        public void Damage(float angle)
        {
            // Stopping first makes a new hit replay the animation from its start.
            anim.Stop();
            anim.Play();

            // The angle is in degrees around the Z axis.
            rcTransform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        }
    }
}
