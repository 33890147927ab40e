/*
 * Contract exposing a Back event carrying flag data and a NotHandled event.
 */
using System;
namespace DrataVia
{
    public interface IBackEvent
    {
        event EventHandler<FlagEventArgs> Back;
        event EventHandler NotHandled;
        void Initialize();
    }
}
