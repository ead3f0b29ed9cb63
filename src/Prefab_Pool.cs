using UnityEngine;

public class Prefab_Pool : Pool_Base<GameObject>
{
    protected GameObject prefab; // the prefab to be instantiated
    protected GameObject parent; // this is a parent for all the instantiated elements (to be on the same level as the pool and not in a scene)

	public Prefab_Pool(string name, GameObject Prefab, int amount)
	{
		parent = new GameObject(name);
		prefab = Prefab;
		// Keep prefab and parent assigned before CreatePoolBase, because CreateInstance
		// dereferences both.
		CreatePoolBase(amount);
	}

	//return the prefab
	public GameObject GetPrefab()
	{
		return prefab;
	}

	//get the parent of this prefab pool
	public GameObject GetPoolParent()
	{
		return parent;
	}
	
	public override void DelteAllInternalObjects()
	{
		base.DelteAllInternalObjects();
		
		foreach (Object o in _spawned) {
			Object.Destroy(o);				
		}
		// The lists are cleared so no references to destroyed objects remain.
		_spawned.Clear();
		
		foreach (Object o in _despawend) {
			Object.Destroy(o);				
		}
		_despawend.Clear();	
	}
	
	public GameObject Spawn(Vector3 pos, Quaternion rot)
	{
		GameObject clone = Spawn();
		clone.transform.position = pos;
		clone.transform.rotation = rot;

		return clone;
	}
	
	protected override void OnSpawned(GameObject clone)
	{
		base.OnSpawned(clone);
		clone.SetActive(true);
	}
	
	protected override void OnDespawned(GameObject clone)
	{		
		base.OnDespawned(clone);
		clone.SetActive(false);
	}
	
	protected override GameObject CreateInstance() 
	{		
		GameObject clone = base.CreateInstance();

		// The base result is discarded and replaced with a fresh instance of the prefab.
		clone = GameObject.Instantiate(prefab);
		// Instances start inactive; OnSpawned activates them.
		clone.SetActive(false);
		
		clone.transform.parent = parent.transform;
		// The suffix is the instance count at creation: with 2 despawned and 1 spawned,
		// "Coin(Clone)" becomes "Coin(Clone)_3".
		clone.name = clone.name + "_" + (_despawend.Count+_spawned.Count);
		return clone;
	}

	public void CreateNewInstance()
	{
		GameObject clone = CreateInstance();
		// A new instance goes straight to the despawned list, inactive.
		_despawend.Add(clone);
		OnDespawned(clone);
	}
	
	public void PausePrefabPoolObjects(bool pause)
	{
		for (int i = 0; i<_spawned.Count; i++) {
			if(_spawned[i].GetComponent<Rigidbody2D>() != null)
			   _spawned[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		}

	}
}
