using System.Collections.Generic;

/// <summary>
/// Keeps spawned and despawned instances; subclasses create them and react to spawning.
/// </summary>
public class Pool_Base<T>
{
	protected List<T> _spawned = new List<T>();
	protected List<T> _despawend = new List<T>();

	public void CreatePoolBase(int amount)
	{
		for (int i = 0; i < amount; i++)
		{
			T instance = CreateInstance();
			_despawend.Add(instance);
			OnDespawned(instance);
		}
	}

	/// <summary>
	/// Hands out a despawned instance, or a new one when none is left.
	/// </summary>
	public T Spawn()
	{
		T instance;
		if (_despawend.Count > 0)
		{
			instance = _despawend[0];
			_despawend.RemoveAt(0);
		}
		else
		{
			instance = CreateInstance();
		}
		_spawned.Add(instance);
		OnSpawned(instance);
		return instance;
	}

	public void Despawn(T instance)
	{
		if (_spawned.Remove(instance))
		{
			_despawend.Add(instance);
			OnDespawned(instance);
		}
	}

	public void DespawnAll()
	{
		while (_spawned.Count > 0)
		{
			Despawn(_spawned[0]);
		}
	}

	protected virtual T CreateInstance()
	{
		return default(T);
	}

	protected virtual void OnSpawned(T instance)
	{
	}

	protected virtual void OnDespawned(T instance)
	{
	}

	public virtual void DelteAllInternalObjects()
	{
	}
}
