/*
 * Moves a dog on a NavMesh toward DestPos and builds its shadow, its colliders and a hand box
 * named "100" for bubble particles. Initialize adds the agent that every move and stop method
 * uses, so it must run first. MoveToDestination walks or halts on each call. After EnableUpdate,
 * FixedUpdate also watches for arrival, and both set mGetDestination once the dog is within 0.1
 * units horizontally.
 */
using UnityEngine;

public class P004Dog : Dog {
    protected NavMeshAgent mAgent;
    /// <summary>
    /// Owned by this dog: EnableBubbleCollider and UpdateColliderMesh bake into it in place, and
    /// OnDestroy frees it.
    /// </summary>
    protected Mesh bakeMesh = new Mesh();
    protected bool mIsEnable = false;

    public Vector3 DestPos {
        get;
        set;
    }

    /// <summary>
    /// Set true on arrival; nothing in this class sets it back to false.
    /// </summary>
    public bool mGetDestination = false;

    public static P004Dog Generate(int key, GameObject parent) {
        return Generate(key, parent, Vector3.zero);
    }

    public static P004Dog Generate(int key, GameObject parent, Vector3 offset) {
        return Dog.Generate<P004Dog>(key, parent, offset);
    }

    public static P004Dog Replace(int key, GameObject replaceTarget, bool autoDesrotyTarget = true) {
        return Dog.Replace<P004Dog>(key, replaceTarget, autoDesrotyTarget);
    }

    protected override void SuperAwake() {
        base.SuperAwake();
    }

    private void OnDestroy() {
        Destroy(bakeMesh);
    }

    protected override void SuperStart() {
        InitDress();
        InitDogCollider();
        InitDogTouchAnimations();
        InitIK();
        // The shadow projector goes under the child named by Template.PrefabName; its
        // GoodsProjector is removed and the Projector is set up by hand below.
        GameObject proj = WJUtils.InstantiatePrefab("Projectors/ShadowProjector", WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, Template.PrefabName), true);
        Destroy(proj.GetComponent<GoodsProjector>());
        Projector p = proj.GetComponentInChildren<Projector>();
        Vector3 position = new Vector3(0, 0.0f, 0.104f);
        p.transform.localPosition = position;
        p.transform.localRotation = Quaternion.Euler(0, 180, 0);
        p.nearClipPlane = 0f;
        p.farClipPlane = 0.25f;
        p.orthoGraphicSize = 0.44f;
        AddColliderOnFoot();
    }

    public void Initialize() {
        InitNavAgent();
    }

    public void MoveToDestination() {
        Vector3 p = DestPos;
        // Distance is horizontal only. With the dog at (0,0,0) and DestPos at (0.06,2,0.06), y
        // becomes 0, and the distance of about 0.085 counts as arrived.
        p.y = transform.position.y;
        float distance = (transform.position - p).magnitude;
        if (distance <= 0.1f)
        {
            mAgent.speed = 0;
            mGetDestination = true;
        }
        else
        {
            mAgent.speed = 1f;
            PlayAnimation("Walk", WrapMode.Loop, 0.1f, 0.9f);
            // The path and the walk animation are issued again on every call until the dog
            // arrives.
            mAgent.SetDestination(DestPos);
        }
    }

    public void StopMove() {
        if (!mAgent.enabled)
        {
            return;
        }

        mIsEnable = false;
        mAgent.speed = 0;
        // With these off, the agent stops moving the transform; EnableUpdate turns them back on.
        mAgent.updatePosition = false;
        mAgent.updateRotation = false;
        mAgent.Stop();
    }

    public void StopUpdateRotation() {
        mAgent.updateRotation = false;
    }

    public void EnableUpdate() {
        mIsEnable = true;
        mAgent.updatePosition = true;
        mAgent.updateRotation = true;
    }

    public void UpdateColliderMesh() {
        SkinnedMeshRenderer r = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        r.BakeMesh(bakeMesh);
        // The same mesh set again is not rebuilt; clearing it first makes the collider take the
        // new pose.
        r.transform.GetComponentInChildren<MeshCollider>().sharedMesh = null;
        r.transform.GetComponentInChildren<MeshCollider>().sharedMesh = bakeMesh;
    }

    protected void InitNavAgent() {
        mAgent = gameObject.AddComponent<NavMeshAgent>();
        mAgent.radius = 0.25f;
        mAgent.speed = 1f;
        mAgent.baseOffset = -0.2f;
        mAgent.angularSpeed = 360f;
        mAgent.acceleration = 100f;
        // A zero stopping distance lets the agent run to the exact point, so arrival is judged by
        // the 0.1 check instead.
        mAgent.stoppingDistance = 0f;
        mAgent.avoidancePriority = Template.AvoidancePriority;
    }

    protected void FixedUpdate() {
        if (!mIsEnable)
        {
            return;
        }

        Vector3 p = DestPos;
        p.y = transform.position.y;
        float distance = (transform.position - p).magnitude;
        if (distance <= 0.1f)
        {
            mAgent.speed = 0;
            mGetDestination = true;
        }
    }

    protected void EnableBubbleCollider() {
        gameObject.GetComponent<BoxCollider>().size = Vector3.one * 0.05f;
        SkinnedMeshRenderer r = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        r.BakeMesh(bakeMesh);
        GameObject go = new GameObject("BubbleCollider");
        go.transform.parent = r.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        // The mesh collider sits on the skinned renderer at 1.1 scale, slightly larger than the
        // body, while the box collider shrinks to 0.05.
        go.transform.localScale = Vector3.one * 1.1f;
        MeshCollider mc = go.AddComponent<MeshCollider>();
        mc.sharedMesh = bakeMesh;
    }

    protected void AddColliderOnFoot() {
        GameObject parent = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Bip01 L Hand");
        GameObject foot = new GameObject("100");
        foot.transform.parent = parent.transform;
        // The default 1-unit box is scaled to 0.1 by 0.3 by 0.1, and its name "100" is what
        // P004BubbleEffect matches.
        foot.AddComponent<BoxCollider>();
        foot.transform.localRotation = Quaternion.Euler(0, 0, 30);
        foot.transform.localScale = new Vector3(0.1f, 0.3f, 0.1f);
    }
}
