/// <summary>
/// A pooled visual effect (spawned through App.ViewData.Effects).
/// </summary>
public class BaseEffect : BaseObj
{
	/// <summary>
	/// Returns the effect to its pool; returns null so callers clear their reference in one assignment.
	/// </summary>
	public BaseEffect Deinit()
	{
		Despawn();
		return null;
	}
}
