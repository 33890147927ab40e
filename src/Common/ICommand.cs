using System;

namespace Common
{
    /// <summary>
    /// Shares its name with Common.Models.Command.ICommand but takes no player and returns nothing.
    /// Completion is signalled by DoneComand.
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Action started after command is executed.
        /// </summary>
        event EventHandler DoneComand;

        void DoCommand();

        void Release();
    }
}
