using UnityEngine;

/// <summary>
/// Base of every scene controller; the scene's entry object is named "PBase".
/// </summary>
public class PBase : MonoBehaviour
{
	/// <summary>
	/// True while LoadingScene runs a scene change; a second GotoScene is ignored meanwhile.
	/// </summary>
	public static bool IsLoading = false;
}
