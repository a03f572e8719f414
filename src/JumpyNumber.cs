using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Makes a number label jump whenever its text changes.
/// </summary>
public class JumpyNumber : MonoBehaviour
{
	public float JumpScale = 1.3f;

	protected UILabel mLabel;
	protected string mLastText;

	void Start()
	{
		mLabel = GetComponent<UILabel>();
		mLastText = mLabel.text;
	}

	void Update()
	{
		if (mLabel.text == mLastText)
			return;
		mLastText = mLabel.text;
		HOTween.Kill(transform);
		transform.localScale = Vector3.one * JumpScale;
		HOTween.To(transform, 0.2f, "localScale", Vector3.one, false, EaseType.EaseOutBack, 0f);
	}
}
