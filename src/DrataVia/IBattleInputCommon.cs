using System;
namespace DrataVia
{
    /// <summary>
    /// Для того чтобы реализовать паттерн декоратор, следует разделить чистое управление
    /// от управление и поведение AUTO. Для этого был выведен интерфейс работы с вводом (IBattleInput)
    /// </summary>
    public interface IBattleInputCommon
    {
        event EventHandler<EventArgsGeneric<float>> SpeedChanged;
        event EventHandler<EventArgsGeneric<float, float>> Turn;
        event EventHandler<EventArgsGeneric<bool>> Activate;
        /// <summary>
        /// InputModeChanged carries a pair of TypeControl values; IBattleInput has no such event.
        /// </summary>
        event EventHandler<EventArgsGeneric<TypeControl, TypeControl>> InputModeChanged;
        TypeControl CurrentInput { get; set; }
        /// <summary>
        /// InitInput also takes a MoveHelper, besides the rotate control that
        /// IBattleInput.Initialize receives.
        /// </summary>
        void InitInput(IControlRotate draggHandler, MoveHelper moveHelper);
        void Reset();
        float SpeedValue { get; }
    }
}
