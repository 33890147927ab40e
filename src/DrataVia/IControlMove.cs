/*
 * Control contract exposing a single event reporting a boolean speed change.
 */
using System;

namespace DrataVia {
    public interface IControlMove
    {
        event EventHandler<EventArgsGeneric<bool>> SpeedChanged;
    }    
}
