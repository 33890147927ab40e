/*
 * Holds eight inspector-assigned buttons, but its spawn hook is empty, so this class attaches no
 * listeners and clicking them triggers nothing from here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UICheats : BaseUI
    {
        [SerializeField]
        private Button addSilver;

        [SerializeField]
        private Button addGold;

        [SerializeField]
        private Button addPoint;

        [SerializeField]
        private Button premium;

        [SerializeField]
        private Button allShips;

        [SerializeField]
        private Button reset;

        [SerializeField]
        private Button test;

        [SerializeField]
        private Button result;

        protected override void OnSpawn()
        {
        }
    }
}
