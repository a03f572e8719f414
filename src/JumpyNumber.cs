using UnityEngine;

/// <summary>
/// A component of the cookie counter's number label. Nothing in the game calls it: CookieNum only
/// removes it from each floating copy of the label (CookieNum.PlusCount), so it has no members.
/// </summary>
public class JumpyNumber : MonoBehaviour
{
}
