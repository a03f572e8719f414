/*
 * A Dog for the bubble scene. On start it turns off the PFX children of Bip01 and the
 * touch-animation colliders, and gives the dog one small box collider; OnCollision forwards
 * particle hits on the dog. EnableBubbleCollider adds a mesh collider baked from the current
 * skinned pose, UpdateColliderMesh rebakes it for a new pose, and RemoveBubbleCollider deletes it.
 */
using System;
using UnityEngine;

public class P002Dog : Dog
{
	public delegate void EventOnCollision();

	public P002Dog.EventOnCollision OnCollision;

	/// <summary>
	/// A single mesh is reused for every bake; this dog owns it and destroys it in OnDestroy.
	/// </summary>
	protected Mesh bakeMesh = new Mesh();

    new public static P002Dog Generate(int key, GameObject parent)
	{
		return P002Dog.Generate(key, parent, Vector3.zero);
	}

	public new static P002Dog Generate(int key, GameObject parent, Vector3 offset)
	{
		return Dog.Generate<P002Dog>(key, parent, offset);
	}

	public new static P002Dog Replace(int key, GameObject replaceTarget, bool autoDesrotyTarget = true)
	{
		return Dog.Replace<P002Dog>(key, replaceTarget, autoDesrotyTarget);
	}

	protected override void SuperStart()
	{
		this.UnEnableEffect();
		this.UnEnableTouchAnimation();
		AddCollider();
	}

	private void OnDestroy()
	{
		UnityEngine.Object.Destroy(this.bakeMesh);
	}

    private void UnEnableEffect()
    {
		Transform transform = base.transform.FindChild("Bip01");
		GameObject gameObject = null;
		// Only direct children of Bip01 are checked, and a child matches when its name contains
		// PFX.
		for (int i = 0; i < transform.childCount; i++)
		{
			gameObject = transform.GetChild(i).gameObject;
			if (gameObject.name.Contains("PFX"))
			{
				gameObject.SetActive(false);
			}
		}
    }

    private void UnEnableTouchAnimation()
    {
        DogTouchAnimation[] gos = base.gameObject.GetComponentsInChildren<DogTouchAnimation>();
        foreach (DogTouchAnimation go in gos)
        {
            go.GetComponent<Collider>().enabled = false;
        }
    }

    private void AddCollider()
    {
		// Any existing collider is removed so that the box below becomes the dog's collider. Unity
		// defers the Destroy until the end of the frame.
		if (base.gameObject.collider)
		{
			UnityEngine.Object.Destroy(base.gameObject.collider);
		}
		BoxCollider boxCollider = base.gameObject.AddComponent<BoxCollider>();
		boxCollider.center = Vector3.zero;
		boxCollider.size = new Vector3(0.2f, 0.1f, 0.5f);
    }

	private void OnParticleCollision(GameObject other)
	{
		if (this.OnCollision != null)
		{
			this.OnCollision();
		}
	}

	public void EnableBubbleCollider()
	{
		SkinnedMeshRenderer componentInChildren = base.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		componentInChildren.BakeMesh(this.bakeMesh);
		GameObject gameObject = new GameObject("BubbleCollider");
		gameObject.transform.parent = componentInChildren.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		// The collider is made 15% larger than the baked mesh on its local x and y axes.
		gameObject.transform.localScale = new Vector3(1.15f, 1.15f, 1f);
		MeshCollider meshCollider = gameObject.AddComponent<MeshCollider>() as MeshCollider;
		meshCollider.sharedMesh = this.bakeMesh;
	}

	public void RemoveBubbleCollider()
	{
		GameObject gameObject = WJUtils.FindGameObjectByNameInAllChildren(base.gameObject, "BubbleCollider");
		UnityEngine.Object.Destroy(gameObject);
	}

	public void UpdateColliderMesh()
	{
		// EnableBubbleCollider must have run first, because the MeshCollider filled here is the
		// one it creates.
		SkinnedMeshRenderer componentInChildren = base.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		componentInChildren.BakeMesh(this.bakeMesh);
		// The same mesh set again is not rebuilt; clearing it first makes the collider take the
		// new pose.
		componentInChildren.transform.GetComponentInChildren<MeshCollider>().sharedMesh = null;
		componentInChildren.transform.GetComponentInChildren<MeshCollider>().sharedMesh = this.bakeMesh;
	}
}
