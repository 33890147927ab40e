namespace DrataVia
{
	/// <summary>
	/// The root canvas's rotate area; UIRoot switches it on at start.
	/// </summary>
	public class UIRotate : BaseUIBehaviour
	{
	}
}
