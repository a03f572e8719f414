using UnityEngine;

/// <summary>
/// A component of the ShadowProjector prefab. Nothing in the game calls it: P004Dog removes it so
/// that only its own Projector settings apply, so it has no members.
/// </summary>
public class GoodsProjector : MonoBehaviour
{
}
