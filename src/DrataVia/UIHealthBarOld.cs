/*
 * Draws a health bar with three stacked images. The health fill eases toward a target fraction, a
 * damage layer flashes the lost segment and fades out, and a repair layer fades in over the
 * restored segment. Init sets the starting fill, OnDamage and OnRestore move the target and reset
 * the overlay layers, and Update animates them every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIHealthBarOld : MonoBehaviour
    {
        [SerializeField] private Image _health;
        [SerializeField] private Image _damage;
        [SerializeField] private Image _repair;

        private float _desiredHealthFill;
        private float _damageColorFullAlpha;
        private float _repairColorFullAlpha;

        private int _maxHealth;
        private float _currentHealth;


        public void Init(int maxHealth, int currentHealth = -1)
        {
            _maxHealth = maxHealth;
            // Passing -1, the default, starts at full health; for example Init(100, 40) gives a
            // fill of 0.4.
            _currentHealth = currentHealth == -1 ? maxHealth : currentHealth;

            _health.fillAmount = _currentHealth / _maxHealth;

            _damage.fillAmount = _health.fillAmount;
            _repair.fillAmount = 0;

            _damageColorFullAlpha = _damage.color.a;
            _repairColorFullAlpha = _repair.color.a;

            _desiredHealthFill = _health.fillAmount;
        }

        private float _fillSDSpeed;
        private void Update()
        {
            const float DAMAGE_FILL_TIME = 0.002f;
            const float REPAIR_FILL_TIME = 0.0035f;

            // SmoothTime is the constant divided by frame time, so at 60 fps damage settles in
            // about 0.12 s, and repair, used when the fill is rising, settles in about 0.21 s.
            _health.fillAmount = Mathf.SmoothDamp
                (
                    _health.fillAmount,
                    _desiredHealthFill,
                    ref _fillSDSpeed, 
                    (_health.fillAmount < _desiredHealthFill ? REPAIR_FILL_TIME : DAMAGE_FILL_TIME) / Time.deltaTime
                );

            _damage.color = new Color
                (
                    _damage.color.r, 
                    _damage.color.g, 
                    _damage.color.b, 
                    Mathf.Lerp(_damage.color.a, 0, 1f * Time.deltaTime)
                );

            _repair.color = new Color
                (
                    _repair.color.r,
                    _repair.color.g,
                    _repair.color.b,
                    Mathf.Lerp(_repair.color.a, _repairColorFullAlpha, 5f * Time.deltaTime)
                );
        }

        public void OnDamage(int amount)
        {
            // The damage layer starts at the fill from before this hit, so the strip between old
            // and new fill shows at full alpha and then fades in Update.
            _damage.fillAmount = _desiredHealthFill;

            _damage.color = new Color
                (
                    _damage.color.r,
                    _damage.color.g,
                    _damage.color.b,
                    _damageColorFullAlpha
                );

            _currentHealth = Mathf.Max(_currentHealth - amount, 0);
            _desiredHealthFill = _currentHealth / _maxHealth;

            _repair.fillAmount = 0;
            // Moving the repair image to the first sibling draws it behind the others while the
            // damage flash is shown.
            _repair.rectTransform.SetAsFirstSibling();
        }

        public void OnRestore(int amount)
        {
            _currentHealth = Mathf.Min(_currentHealth + amount, _maxHealth);
            _desiredHealthFill = _currentHealth / _maxHealth;
            _repair.fillAmount = _desiredHealthFill;

            _repair.color = new Color
                (
                    _repair.color.r,
                    _repair.color.g,
                    _repair.color.b,
                    0
                );

            _damage.rectTransform.SetAsFirstSibling();
        }
    }
}
