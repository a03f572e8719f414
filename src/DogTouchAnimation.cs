/*
 * Inspector component holding an animation name and a touch value.
 */
using UnityEngine;

public class DogTouchAnimation : MonoBehaviour {
    public string AniamtionName = string.Empty;
    public float TouchValue = 300;
}
