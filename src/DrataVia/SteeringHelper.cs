/*
 * Rotates a wheel graphic as turns arrive from App.BattleInput, subscribing only while enabled,
 * and switches between active and inactive visuals on request.
 */
using UnityEngine;

namespace DrataVia
{
    public class SteeringHelper : MonoBehaviour
    {
        [SerializeField] private Transform _active;
        [SerializeField] private Transform _nonActive;
        [SerializeField] private Transform _rotate;

        private void OnEnable()
        {
            App.BattleInput.Turn += OnTurn;
        }

        private void OnDisable()
        {
            App.BattleInput.Turn -= OnTurn;
        }

        private void OnTurn(object sender, EventArgsGeneric<float, float> e)
        {
            // Uses the second turn value rather than the first: 10 rotates the wheel -5 degrees
            // around z.
            _rotate.Rotate(0, 0, -e.Object2 * .5f);
        }

        public void SelectActive()
        {
            _active.gameObject.SetActive(true);
            _nonActive.gameObject.SetActive(false);
        }

        public void SelectNonActive()
        {
            _active.gameObject.SetActive(false);
            _nonActive.gameObject.SetActive(true);
        }
    }
}
