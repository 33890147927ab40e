/*
 * Turns a release of the Escape key into events, checked once per frame by a coroutine that
 * Initialize starts. On release, Back is raised unless the tutorial is active; a handler claims
 * the press by setting the flag on the shared args. If no handler set it, NotHandled is raised
 * instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DrataVia
{
    public class BackEvent : IBackEvent
    {
        private readonly ICoroutine _coroutine;

        public event EventHandler<FlagEventArgs> Back;
        public event EventHandler NotHandled;

        /// <summary>
        /// One args object is reused for every press; its flag is reset at the start of each frame.
        /// </summary>
        private FlagEventArgs _flagevent = new FlagEventArgs();

        public BackEvent(ICoroutine coroutine)
        {
            _coroutine = coroutine;
        }

        public void Initialize()
        {
            // Initialize must be called once; each further call starts another loop and doubles
            // the events.
            _coroutine.StartCoroutine(HandleBackButton());
        }

        private System.Collections.IEnumerator HandleBackButton()
        {
            while (true)
            {
                _flagevent.flag = false;
                if (Input.GetKeyUp(KeyCode.Escape))
                {   
                    if (!App.TutorialHandler.IsActive)
                        Back.SafeRaise(this, _flagevent);

                        // The flag was reset this frame, so when the tutorial is active and Back
                        // is skipped, NotHandled still fires.
                        if (!_flagevent.flag)
                            NotHandled.SafeRaise(this, EventArgs.Empty);
                }

                yield return null;
            }
        }
    }
}
