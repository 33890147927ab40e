/*
 * Shows the ship-sinking UI and finishes when AnimShipDeath.AnimationEnd fires or a skip click
 * arrives. If the UI did not enter the ShipSinking state, it finishes at once. Done unsubscribes
 * both handlers before finishing.
 */
using System;
using Common;
using UnityEngine;

namespace DrataVia
{
    public class ShowAnimationShipDead : Command
    {
        public override void DoCommand() {
            AnimShipDeath.AnimationEnd += OnAnimEnd;

            App.UI.ShowShipSinking();

            if (App.UI.State == UIRoot.UIState.ShipSinking) {
                App.UIManager.BeforeClick += OnClick;
            } else {
                Done();
            }
        }

        private void OnAnimEnd(object sender, EventArgs e) {
            Done();
        }

        private void Done() {
            AnimShipDeath.AnimationEnd -= OnAnimEnd;
            App.UIManager.BeforeClick -= OnClick;
            OnDoneCommand();
        }

        private bool OnClick(ComplexKey<UIEnums, int> key) {
            // Only the skip key ends the command; every key returns true.
            if (key.key == UIEnums.UISkipDeath_skip) {
                Done();
            }

            return true;
        }
    }
    
}
