using UnityEngine;

using ED = EventDelegate;

public class P009ButtonEffect : MonoBehaviour {
	
	public void OnButtonClick()
	{
		GameObject icon = transform.FindChild("icon").gameObject;
		Animation anim = icon.GetComponent<Animation>();
		// When the icon has no Animation, the clip is added to this object instead (on the first
		// click), so the press animation plays on the button itself.
		if (anim == null){
			anim = GetComponent<Animation>();
		}
		if (anim == null){
			anim = gameObject.AddComponent<Animation>();
			anim.clip = Instantiate( Resources.Load("UI/Base/Animation/Button") ) as AnimationClip;
			anim.AddClip(anim.clip, "Button(Clone)");
		}
		anim.Play();
	}
	
}
