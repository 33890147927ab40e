/*
 * When the player's own ship enters this trigger collider, raises the tutorial-area event and
 * deactivates the object, so the trigger fires only once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DrataVia
{
    public class AreaTrigger : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {

            var otherShip = other.gameObject.GetComponent<Ship>();
            if (otherShip != null)
                if (App.PlayersHolder.SelfShip == otherShip)
                {
                    App.EventsManager.Raise(EventLogic.TutorArea);
                    gameObject.SetActive(false);
                }
        }
    }
}
