/*
 * Abstract bot behaviour that owns a command sequence; its Handle does nothing.
 */
using Common;

public abstract class BotBehaviour : IBehaviour
{
	protected ProcSequenceCommands _Commands = new ProcSequenceCommands(); // порядок работы задачи
	public void Handle() { }
	protected BotBehaviour() { }
}
