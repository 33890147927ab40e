using System;

namespace DrataVia {
/// <summary>
/// Interface for match
/// </summary>
    public interface IMatch
    {
        /// <summary>
        /// The result of the battle.
        /// </summary>
        BattleResult Result { get; }

        /// <summary>
        /// We are in battle check
        /// </summary>
        bool InGame { get; }

        /// <summary>
        /// The event of starting the game. It occurs immediately after starting the match.
        /// </summary>
        event EventHandler StartMatch;
        /// <summary>
        /// Occurs at the moment after the end of the match. It is assumed that at this point the players
        /// will be transferred to the corresponding reward window.
        /// </summary>
        event EventHandler FinishMatch;

        /// <summary>
        /// The death of the player in real time.
        /// </summary>
        event EventHandler SelfPlayerDeath;
        /// <summary>
        /// Victory of a player in real time.
        /// </summary>
        event EventHandler SelfPlayerVictory;
        /// <summary>
        /// Defeat of a player in real time.
        /// </summary>
        event EventHandler SelfPlayerDefeat;

        /// <summary>
        /// The moment when the transition to the match window is completed and the battle actually begins.
        /// </summary>
        event EventHandler BattleStarted;

        ///<summary>
        /// Apply reward for battle result and mode
        ///</summary>
        void ApplyReward();
    }
};
