/*
 * Pooled object that plays a ship's death. Init places it at the death spot, parents the ship's
 * view under the animated anchor, and starts the death effect and the animation, which despawns
 * the object when it ends. OnDespawn returns the view to the ship, disables it and resets the
 * anchor. For the local player's ship it also schedules AnimationEnd and a switch to the observer
 * camera.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace DrataVia
{
    public class AnimShipDeath:BaseObj
    {
        [SerializeField] private Animation anim;
        [SerializeField] private Transform anchor;
        
        /// <summary>
        /// Guards delayed callbacks, so timers and coroutines that fire after a despawn do nothing.
        /// </summary>
        private bool inited;
        private Ship ship;
        private BaseEffect effect;
        [SerializeField]
        private float sinkTime = 20f;

        public static EventHandler AnimationStart;
        public static EventHandler AnimationEnd;
        
        
        protected override void OnSpawn()
        {
            anim.Stop();
            inited = false;
        }

        private void OnMatchClosing(object sender, EventArgs e)
        {
            Deinit();
        }
        
        public AnimShipDeath Init(Vector3 pos, Quaternion rot, Ship _ship)
        {
            transform.SetPositionAndRotation(pos, rot);
            ship = _ship;
            // Passing true keeps the view's world pose, so the animation moves it from where it
            // already is.
            ship.View.transform.SetParent(anchor, true);
            ship.View.SetSinking();

            effect = App.ViewData.Effects.SpawnShipDeath(transform.position, transform.forward, ship.View.deathCategory);

            
            AnimationStart.SafeRaise(this, EventArgs.Empty);
            StartCoroutine(anim.PlayEnd(OnAnimEnd));
            if (ship.IsMine)
            {
                Boot.WaitTime(sinkTime, OnSinkTimeout);
                Boot.WaitTime(0.5f, () =>
                {
                    if (!inited) return;
                    App.ObserveCamera.Init(Boot.UnityCamera.transform.position, Boot.UnityCamera.transform.rotation);
                    App.MenuCamera.Deinit();
                });
            }

            inited = true;
            return this;
        }

        private void OnSinkTimeout()
        {
            if (!inited) return;
            AnimationEnd.SafeRaise(this, EventArgs.Empty);
            // Clears every subscriber after raising once, so listeners must subscribe again before
            // the next death.
            AnimationEnd = null;
        }

        private void OnAnimEnd()
        {
            Deinit();
        }

        public AnimShipDeath Deinit()
        {
            if (inited)
            {
                Despawn();
            }

            // Returns null so callers can clear their reference in the same statement, as
            // OnDespawn does with effect.
            return null;
        }
        
        protected override void OnDespawn()
        {
            inited = false;
            StopAllCoroutines();
            anim.Stop();
            // Resets the anchor so the next spawn starts from a neutral pose.
            anchor.localPosition = Vector3.zero;
            anchor.localRotation = Quaternion.identity;
            anchor.localScale = Vector3.one;
            if (effect != null) effect = effect.Deinit();
            if (ship != null)
            {
                if (ship.View != null)
                {
                    ship.View.transform.SetParent(ship.transform, true);
                    ship.View.Disable();
                }
                ship = null;
            }
        }
    }
}
