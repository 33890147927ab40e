/*
 * Declares seven bot commands: AttackTarget, CaptainOfTheIdiot, FindNearAndLowHealthTarget,
 * FindNearTarget, Maneuver, MoveToTarget and UseBaff. None of them does any work; each DoCommand
 * signals completion immediately.
 */
using Common;
using DrataVia;
using UnityEngine;

public class AttackTargetCommand : Command
{
	public AttackTargetCommand()
	{
	}
    /// <summary>
    /// Completion is signalled synchronously inside DoCommand, before the call returns, and every
    /// command here follows this pattern.
    /// </summary>
    public override void DoCommand()
    {
        OnDoneCommand();

    }
}

public class CaptainOfTheIdiotCommand : Command
{
	public CaptainOfTheIdiotCommand()
	{
	}
    public override void DoCommand()
    {
        OnDoneCommand();
    }
}

public class FindNearAndLowHealthTarget : Command
{
	public FindNearAndLowHealthTarget()
	{
	}
    public override void DoCommand()
    {
        OnDoneCommand();
    }
}

public class FindNearTargetCommand : Command
{
	public FindNearTargetCommand()
	{
	}
    public override void DoCommand()
    {
        OnDoneCommand();
    }
}

public class ManeuverCommand : Command
{
	public ManeuverCommand()
	{
	}
    public override void DoCommand()
    {
        OnDoneCommand();
    }
}

public class MoveToTargetCommand : Command
{
	public MoveToTargetCommand()
	{
	}
    public override void DoCommand()
    {
        OnDoneCommand();
    }
}

public class UseBaffCommand : Command
{
	public UseBaffCommand()
	{
	}
    public override void DoCommand()
    {
        OnDoneCommand();
    }
}
