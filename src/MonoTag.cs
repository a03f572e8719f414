using UnityEngine;

/// <summary>
/// Empty marker component (P003/P004: the last heart of a batch).
/// </summary>
public class MonoTag : MonoBehaviour
{
}
