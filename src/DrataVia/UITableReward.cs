/*
 * Wires the single button, on spawn, to open the reward screen through App.UI.ShowReward.
 */
using Warship.Runtime.Data.Map;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UITableReward : BaseUI
    {
        [SerializeField]
        private Button toRewards;

        protected override void OnSpawn()
        {
            App.UIManager.Bind(toRewards, UIEnums.UITableReward_toRewards, () => { App.UI.ShowReward(); });
        }
    }
}
