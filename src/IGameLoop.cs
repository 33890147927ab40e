using System;

/// <summary>
/// Unity's update callbacks as events, once Run is called (GameLoop).
/// </summary>
public interface IGameLoop
{
	event EventHandler UpdateEvent;
	event EventHandler FixedUpdateEvent;

	void Run();
}
