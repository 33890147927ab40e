/*
 * Older ship panel with the name, the speed, sail and hull bars, and a ship icon rotated against
 * the camera yaw. Init fills the bars, caches the starting health values and stores the camera
 * slot transform. SetHealth turns each new absolute value into a restore or damage delta for its
 * bar. UpdateProperites sets the speed text and the target angle, which Update eases toward each
 * frame while inited is set.
 */
using DrataVia;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIPlayerShipOld : BaseUI
    {
        #region Caching variables

        [SerializeField] private RectTransform _shipAnchor;
        [SerializeField] private UIHealthBarOld _sailsHealth;
        [SerializeField] private UIHealthBarOld _hullHealth;

        [SerializeField] private Text _playerName;
        [SerializeField] private Text _speed;

        private float _desiredSailsHealthFill;
        private float _desiredHullHealthFill;

        private int _hullHealthValue;
        private int _sailsHealthValue;

        private float _currentShipRot;
        private float _desiredShipRot;

        private Transform _camSlotTransform;

        private bool inited;
        #endregion

        protected override void OnSpawn()
        {
            inited = false;
            Disable();
        }

        public void Init(string name, int maxHullHealth, int maxSailsHealth)
        {
            _playerName.text = name;
            _sailsHealth.Init(maxSailsHealth, -1);
            _hullHealth.Init(maxHullHealth, -1);
            _hullHealthValue = maxHullHealth;
            _sailsHealthValue = maxSailsHealth;

            // Cached once here because Update reads it every frame; this assignment comes before
            // inited is set to true.
            _camSlotTransform = App.ShipCamera.CamSlot.transform;
            Enable();
            inited = true;
        }

        public void Deinit()
        {
            inited = false;
            Disable();
        }

        public void SetHealth(int hullHealth, int sailHealth)
        {
            // Each delta is measured against the last stored value; hull going from 80 to 65 gives
            // -15, which is passed on as OnDamage(15). A change of zero goes to OnDamage(0).
            int hullHealthChanged = hullHealth - _hullHealthValue;
            int sailHealthChanged = sailHealth - _sailsHealthValue;

            if (hullHealthChanged > 0)
                _hullHealth.OnRestore(hullHealthChanged);
            else
                _hullHealth.OnDamage(-hullHealthChanged);

            if (sailHealthChanged > 0)
                _sailsHealth.OnRestore(sailHealthChanged);
            else
                _sailsHealth.OnDamage(-sailHealthChanged);

            // Storing the values after the bar calls makes the next call's delta relative to this
            // one.
            _hullHealthValue = hullHealth;
            _sailsHealthValue = sailHealth;
        }

        public void UpdateProperites(float rotation, int speed)
        {
            _desiredShipRot = rotation;
            _speed.text = speed.ToString();
        }

        private void Update()
        {
            if (!inited)
            {
                return;
            }

            // Plain Lerp does not wrap around 360, so going from 350 to 10 the icon turns back
            // through 180 instead of across 0.
            _currentShipRot = Mathf.Lerp(_currentShipRot, _desiredShipRot, 2 * Time.deltaTime);

            _shipAnchor.rotation = Quaternion.Euler(0, 0, _camSlotTransform.rotation.eulerAngles.y - _currentShipRot);
        }
    }
}
