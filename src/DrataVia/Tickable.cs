/*
 * Raises a SecondTick event every second while running, and a CheckMaintance event once per second
 * for the first twenty seconds, then every 300 seconds while running. Initialize starts both
 * coroutines, and Start and Stop switch the running flag.
 */
using System;
using System.Collections;
using UnityEngine;

namespace DrataVia
{
    public class Tickable : ITickable
    {
        public event EventHandler SecondTick;
        public event EventHandler CheckMaintance;
        public void Initialize()
        {
            _coroutine.StartCoroutine(Tick());
            _coroutine.StartCoroutine(MaintenanceTick());
        }
        public void Start()
        {
            _isRun = true;
        }
        public void Stop()
        {
            _isRun = false;
        }

        bool _isRun = false;

        readonly ICoroutine _coroutine;
        public Tickable(ICoroutine coroutine)
        {
            _coroutine = coroutine;
        }

        IEnumerator Tick()
        {
            var tmp = new WaitForSeconds(1);
            while (true)
            {
                // While stopped, the loop checks every frame. A stop during a wait still lets that
                // wait finish and raise one more tick.
                if (_isRun)
                {
                    yield return tmp;
                    SecondTick.SafeRaise(this, EventArgs.Empty);
                }
                else
                    yield return null;
            }
        }

        IEnumerator MaintenanceTick()
        {
            // The first twenty checks ignore the running flag.
            for (int i = 0; i < 20; i++)
            {
                yield return new WaitForSeconds(1);
                CheckMaintance.SafeRaise(this, EventArgs.Empty);
            }

            var tmp = new WaitForSeconds(300);
            while (true)
            {
                if (_isRun)
                {
                    yield return tmp;
                    CheckMaintance.SafeRaise(this, EventArgs.Empty);
                }
                else
                    yield return null;
            }
        }
    }
}
