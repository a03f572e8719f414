/*
 * Keeps a shadow prefab under a target. Generate places the shadow as a sibling of the target, and
 * each FixedUpdate copies the target's world position while keeping the height at Height.
 */
using UnityEngine;

public class ObjectShadow : MonoBehaviour
{
    public float Height;
    public GameObject Target;

    protected Material mMaterial;

    public static ObjectShadow Generate(GameObject go, float height)
    {
        // The shadow goes under the target's parent, so go must have a parent.
        GameObject loaded = WJUtils.InstantiatePrefab("Entities/Items/Prefab/Shadow_Dog", go.transform.parent.gameObject, true);

        ObjectShadow shadow = loaded.AddComponent<ObjectShadow>();
        shadow.Height = height;
        shadow.Target = go;
        return shadow;
    }

    private void Start()
    {
        mMaterial = gameObject.transform.GetChild(0).renderer.material;
    }

    private void FixedUpdate()
    {
        Vector3 pos = Target.transform.position;
        pos.y = Height;
        gameObject.transform.position = pos;
    }
}
