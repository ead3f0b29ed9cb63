/*
 * A MonoBehaviour whose Start, Update and OnDestroy hooks have empty bodies.
 */
using UnityEngine;

 
public class main : MonoBehaviour
{
	private string FLURRY_API = "YOUR_FLURRY_API_KEY";
	void Start ()
	{
		
	}

	void Update ()
	{
	}
	void OnDestroy ()
	{

	}
}
