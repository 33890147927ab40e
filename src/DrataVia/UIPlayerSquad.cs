/*
 * Colours and fills one gun squad indicator from a GunSquad's state: red and full while firing,
 * yellow and filled by load progress while reloading, green and full otherwise. Init binds a squad
 * and Deinit clears it. UpdateSquad is called every frame by its owner and does nothing while
 * unbound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIPlayerSquad : BaseUIBehaviour
    {
        [SerializeField] private Image image;
        [SerializeField] private Color firing = Color.red;
        [SerializeField] private Color loading = Color.yellow;
        [SerializeField] private Color ready = Color.green;

        private GunSquad squad;
        private bool inited;

        public void Init(GunSquad squad)
        {
            this.squad = squad;
            Enable();
            inited = true;
        }

        public void Deinit()
        {
            inited = false;
            Disable();
            squad = null;
        }

        public void UpdateSquad()
        {
            if (!inited)
            {
                return;
            }

            // Firing is checked first, so a squad reporting both firing and reloading shows as
            // firing.
            if (squad.IsFiring)
            {
                image.fillAmount = 1;
                image.color = firing;
            }
            else if (squad.IsReloading)
            {
                image.fillAmount = squad.LoadProgress;
                image.color = loading;
            }
            else
            {
                image.fillAmount = 1;
                image.color = ready;
            }
        }
    }
}
