namespace DrataVia
{
	/// <summary>
	/// Overlay shown while the ship camera is zoomed in; UIRoot.SetZoom shows and hides it.
	/// </summary>
	public class UIZoom : BaseUI
	{
	}
}
