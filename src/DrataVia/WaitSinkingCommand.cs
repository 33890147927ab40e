/*
 * Declares the Command subclass WaitSinkingCommand, whose DoCommand body is empty.
 */
using Common;

namespace DrataVia
{
	public class WaitSinkingCommand : Command
	{
		public WaitSinkingCommand()
		{
		}

		public override void DoCommand()
		{
		}
	}
}
