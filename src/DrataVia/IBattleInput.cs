/*
 * Battle input contract raising speed, two-value turn and on/off activation events once given an
 * IControlRotate.
 */
using System;

namespace DrataVia {
    public interface IBattleInput
    {
        event EventHandler<EventArgsGeneric<float>> SpeedChanged;
        event EventHandler<EventArgsGeneric<float, float>> Turn;
        event EventHandler<EventArgsGeneric<bool>> Activate;
        void Initialize(IControlRotate controlRotate);
        void Clear();
    }
}
