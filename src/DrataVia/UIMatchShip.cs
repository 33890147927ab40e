/*
 * A team roster slot that shows one icon per ship category, tinted by side. It is greyed when its
 * ship is gone and cleared between matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Warship.Runtime.Data;

using Warship.Runtime.Data.Ship;

namespace DrataVia
{
    public class UIMatchShip : BaseUIBehaviour
    {
        [SerializeField] private List<Image> types;
        [SerializeField] private Color dead = Color.black;

        public int PlayerId { get; private set; }

        public void Init(int playerId, ShipCategory category, bool isEnemy)
        {
            PlayerId = playerId;

            // Only the image whose index equals the category's integer value stays active, and a
            // category outside the list leaves every image hidden. All images get the team or
            // enemy tint either way.
            for (int i = 0; i < types.Count; i++)
            {
                types[i].gameObject.SetActive(i == (int)category);
                types[i].color = isEnemy
                    ? App.ViewData.enemyColor
                    : App.ViewData.teamColor;
            }

            Enable();
        }

        public void SetDead()
        {
            // The dead colour goes onto every image, hidden ones included, not only the active
            // icon.
            for (int i = 0; i < types.Count; i++)
            {
                types[i].color = this.dead;
            }
        }

        public void Deinit()
        {
            // Deinit stores -1 as the id of a slot with no player.
            PlayerId = -1;

            Disable();
        }
    }
}
