/*
 * Frees unused assets and forces a garbage collection when the blank scene starts.
 */
using UnityEngine;

public class LoadingBlankScene : MonoBehaviour 
{	
	void Start () 
	{
		Debug.Log("Loading Blank Scene: release resources.");
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
