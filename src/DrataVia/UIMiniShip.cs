/*
 * A minimap icon bound to one ship. Init picks the sprite by ship category and colours it for the
 * local player, a teammate or an enemy. SetDead swaps in the dead sprite, and despawning drops the
 * ship reference.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIMiniShip : BaseUI
    {
        [SerializeField] private Image imageShip;
        [SerializeField] private Sprite deadPic;
        [SerializeField] private System.Collections.Generic.List<Sprite> shipTypes;

        [SerializeField] private Color myShip = Color.white;
        [SerializeField] private Color teamShip = Color.green;
        [SerializeField] private Color enemyShip = Color.red;

        public Ship Ship { get; private set; }

        public void SetDead()
        {
            imageShip.sprite = deadPic;
            Disable();
        }
        
        public UIMiniShip Init(Ship ship)
        {
            Ship = ship;
            // The category's integer value indexes shipTypes, so the list needs a sprite for every
            // category value in use, or the indexer throws.
            imageShip.sprite = shipTypes[(int)Ship.Category];
            if (Ship.IsMine)
            {
                imageShip.color = myShip;
            }
            else
            {
                // Ships not owned by the local player are split by asking the self player whether
                // the ship's owner is an enemy.
                imageShip.color =
                    App.PlayersHolder.SelfPlayer.IsEnemy(Ship.Player)
                        ? enemyShip
                        : teamShip;
            }

            SetShow(true);
            // Returns itself so a spawned icon can be initialised and added to a list in one
            // expression.
            return this;
        }

        protected override void OnDespawn()
        {
            Ship = null;
        }
    }

}
