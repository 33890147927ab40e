/// <summary>
/// A queued start-up message that MessageContoller shows in turn.
/// </summary>
public interface IMessageView
{
	void ShowDialogWindow();
}
