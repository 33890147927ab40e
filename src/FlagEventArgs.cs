/// <summary>
/// Event args with a writable flag that handlers set to mark the event handled.
/// </summary>
public class FlagEventArgs : System.EventArgs {
	public bool flag;
}
