using DrataVia;

/// <summary>
/// An object Boot makes from a prefab (Boot.Create) or takes from a pool (Boot.Spawn): OnSpawn runs
/// each time it is made or spawned, OnDespawn each time it goes back.
/// </summary>
public class BaseObj : BaseBehaviour
{
	/// <summary>
	/// How many instances the pool should hold up front. GameObjectPool's first batch (16) already
	/// covers every override, so Boot does not read it.
	/// </summary>
	public virtual int PreSpawn
	{
		get { return 0; }
	}

	public virtual void OnDisable()
	{
	}

	/// <summary>
	/// Returns the object to its pool (or destroys it when it was made with Boot.Create).
	/// </summary>
	public void Despawn()
	{
		Boot.Despawn(gameObject);
	}

	protected virtual void OnSpawn()
	{
	}

	protected virtual void OnDespawn()
	{
	}

	internal void Spawned()
	{
		OnSpawn();
	}

	internal void Despawned()
	{
		OnDespawn();
	}
}
