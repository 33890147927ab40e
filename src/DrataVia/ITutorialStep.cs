/*
 * One tutorial step: Initialize gives it its data, then Start, Skip or Done drive it, and StepDone
 * notifies listeners. It names the next step, whether it ends a segment, and the battle setup it
 * needs.
 */
using System;
namespace DrataVia
{
    public interface ITutorialStep
    {
        bool IsActiveButton { get; }
        int NextStep { get; }
        bool IsFinishSegment { get; }
        TutorialEnums TypeStep { get; }
        MapsBattle MapBattle { get; }
        int BattleMode { get; }
        int MaxPlayers { get; }
        bool StartBattle { get; }


        event EventHandler StepDone;
        void Initialize(TutorialStepData data);
        void Start();
        void Skip();
        void Done();
        bool CanClick(UIEnums e, int id);
        void Release();
        void HandleDisconnect();
        bool CanBeActive(UIRoot.UIState object1);
        bool CanBeReverted();
    }
}
