using UnityEngine;

/// <summary>
/// A component of the heart pickups. Nothing in the game calls it: P003Scene only removes it from a
/// heart before the heart flies to the progress bar, so it has no members.
/// </summary>
public class DelayTrigger : MonoBehaviour
{
}
