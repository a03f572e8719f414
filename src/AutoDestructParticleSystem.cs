using UnityEngine;

/// <summary>
/// Destroys its object once its particle systems have all finished.
/// </summary>
public class AutoDestructParticleSystem : MonoBehaviour
{
	/// <summary>A copy of the effect prefab at a world position, destroyed when it is done.</summary>
	public static GameObject Generate(string path, Vector3 position)
	{
		GameObject go = WJUtils.InstantiatePrefab(path);
		go.transform.position = position;
		go.AddComponent<AutoDestructParticleSystem>();
		return go;
	}

	void LateUpdate()
	{
		ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>(true);
		if (systems.Length > 0 && systems[0].IsAlive(true))
		{
			return;
		}
		Destroy(gameObject);
	}
}
