/*
 * Tutorial controller contract: Start begins at a given step, StepChanged reports step changes and
 * TutorialDone the end. It exposes the battle map, mode and player count, and CanClick gates UI
 * clicks.
 */
using System;

namespace DrataVia
{
    public interface ITutorialHandler
    {
        event EventHandler TutorialDone;

        event EventHandler<EventArgsGeneric<ITutorialStep>> StepChanged;

        bool IsActive { get; }
        MapsBattle MapBattle { get; }
        int Mode { get; }
        int MaxPlayers { get; }
        bool StartBattle { get; }

        void Initialize();
        void Start(int step);
        bool CanClick(UIEnums uIBattle_rotateBtn_tutor, int id);
        void CloseAllTutorial();
    }
}
