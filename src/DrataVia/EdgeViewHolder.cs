/*
 * Tracks map edge views for the local player's ship. When a ship owned by the self player is
 * added, it spawns one view for each broadside value 0 to 3, attached to the ship's transform.
 * When the match finishes, it despawns them all and clears the list.
 */
namespace DrataVia
{
    using System.Collections.Generic;
    using System;
    using Warship.Runtime.Entity.Plain;

    public class EdgeViewHolder
    {
        private List<MapEdgeView> edgeViews = new List<MapEdgeView>();

        public EdgeViewHolder(IMatch match, IPlayersHolder playersHolder)
        {
            match.FinishMatch += OnFinishMatch;
            playersHolder.ShipAdded += OnShipAdded;
        }

        void OnFinishMatch(object sender, EventArgs e)
        {
            foreach (var view in edgeViews)
            {
                view.Despawn();
            }
            edgeViews.Clear();
        }

        void OnShipAdded(object sender, EventArgsGeneric<Ship> e)
        {
            if (e.Object1.Player.IsSelf)
            {
                for (byte i = 0; i < 4; i++)
                {
                    edgeViews.Add(App.SpawnMapEdgeView().Init((Broadside)i, e.Object1.transform));
                }
            }
        }
    }
}
