/*
 * Creates a progress-bar panel from a prefab under the "Screen_Top" object and slides it in or out
 * with HOTween tweens on its local position. Start finds the child "Slider" and sets it to zero,
 * and the scene then writes its value every frame.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using DG.Tweening;

public class P005ProgressBar : MonoBehaviour
{
	public UISlider mSlider;

	public static P005ProgressBar Generate()
	{
		GameObject objProgressBar = WJUtils.InstantiatePrefab ("UI/Game/Prefabs/P005ProgressBar", GameObject.Find ("Screen_Top"));
		objProgressBar.transform.localPosition = new Vector3 (0, 100, 0);
		// mSlider is only assigned in Start, so it stays null until after this frame. The scene
		// checks for null before it writes the value.
		return objProgressBar.AddComponent<P005ProgressBar>();
	}

	void Start ()
	{
		Initilize ();
	}
	
	protected void Initilize ()
	{
		this.mSlider = WJUtils.FindGameObjectByNameInAllChildren (this.gameObject, "Slider").GetComponent<UISlider> ();
		this.mSlider.value = 0.0f;
	}
	
	/// <summary>
	/// Slides down from the spawn height of 100 to y -30 over 0.5 s with an overshooting ease. Hide
	/// moves it to y 150 in the same way.
	/// </summary>
	public void Show()
	{
		TweenParms tp = new TweenParms();
		tp.Prop ("localPosition", new Vector3 (0f, -30f, 0f));
		tp.Ease (EaseType.EaseOutBack);
		tp.OnComplete (delegate() {
		});
		
		HOTween.To (this.gameObject.transform, 0.5f, tp);
	}
	
	public void Hide()
	{
		TweenParms tp = new TweenParms();
		tp.Prop ("localPosition", new Vector3 (0f, 150f, 0f));
		tp.Ease (EaseType.EaseOutBack);
		tp.OnComplete (delegate() {
		});
		
		HOTween.To (this.gameObject.transform, 0.5f, tp);
	}
}
