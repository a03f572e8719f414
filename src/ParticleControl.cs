using UnityEngine;

/// <summary>
/// Spawns named effects ("Particles/&lt;name&gt;/&lt;name&gt;") that clear themselves away.
/// </summary>
public static class ParticleControl
{
	public static GameObject Generate(GameObject parent, Vector3 offset, string name)
	{
		GameObject go = WJUtils.InstantiatePrefab("Particles/" + name + "/" + name, parent, true);
		go.transform.localPosition = offset;
		go.AddComponent<AutoDestructParticleSystem>();
		return go;
	}
}
