using UnityEngine;

/// <summary>
/// One instance per scene: the scene's T, or a new GameObject holding one when the scene has none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T GetInstance()
	{
		// A destroyed instance compares equal to null, so a scene built again is searched anew.
		if (instance == null)
		{
			instance = FindObjectOfType<T>();
			if (instance == null)
			{
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
		}
		return instance;
	}
}
