/*
 * Timer contract raising SecondTick and CheckMaintance, driven by Initialize, Start and Stop.
 */
using System;

namespace DrataVia
{
    public interface ITickable
    {
        event EventHandler SecondTick;
        event EventHandler CheckMaintance;

        void Initialize();
        void Start();
        void Stop();
    }
}
