/*
 * Presents four frisbees in a tray at the bottom of the screen and reports which one is picked.
 * InitItems finds Frisbee001 to Frisbee004, wraps each in a DragObject that cannot be dragged, and
 * keeps its first child as the part that wobbles. A first touch on an item raises OnItemSelected,
 * lifts the item to y 64 with a tilt and an endless wobble, and sends the others back to y 0.
 * Touching the same item again raises OnItemCompleted. Show slides the items in one after another,
 * and Hide drops them to y -72 with touches off.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class P007GameBox : MonoBehaviour {
	
	public delegate void 	EventSelected (DragObject sender);

    public event             EventSelected          OnItemSelected;
    public event             EventSelected          OnItemCompleted;

	protected List<DragObject> 		mGameItems        = new List<DragObject>();
	protected List<GameObject>		mGameItemShowers  = new List<GameObject>();
	
	protected DragObject			mSelectedItem;
	
	protected bool					bMovedUp;

    public static P007GameBox Generate()
    {
		GameObject go = WJUtils.InstantiatePrefab("UI/Game/Prefabs/P007GameBox", GameObject.Find("Screen_Bottom"), true);
		return go.AddComponent<P007GameBox>();
    }
	
	// Use this for initialization
	void Start () {
		
		InitItems();
		Show();
		
	}
	public void InitItems ()
	{
		for (int i = 1; i <= 4; i ++) {
			DragObject d = GameObject.Find("Frisbee00" + i).AddComponent<DragObject>();
			d.CanDragMove	= false;
			d.NoTouchEffect	= true;
			d.Tag			= i;
			d.OnTouchBegin += OnTouchItemBegin;
			
			mGameItems.Add(d);
			mGameItemShowers.Add(d.transform.GetChild(0).gameObject);
		}	
	}

	
	protected bool OnTouchItemBegin (DragObject sender)
	{
		// mSelectedItem starts null, so the first touch always takes the selection branch.
		if (mSelectedItem != sender) {

            if(OnItemSelected != null)
            {
                OnItemSelected(sender);
            }
			
			for (int i = 0; i < mGameItems.Count; i ++) {
			
				Vector3 p = mGameItems[i].transform.localPosition;
				if (mGameItems[i] == sender) {
					p.y = 64;
					HOTween.Kill(mGameItems[i].transform);
					HOTween.Kill(mGameItemShowers[i].transform);
					
					Collider col 							   	= mGameItems[i].collider as Collider;
					// Touches on the rising item are ignored until its 0.3 second tween ends, and
					// bMovedUp is then set and nothing here clears it.
					col.enabled	 							   	= false;
					TweenParms tp = new TweenParms();
					tp.Prop("localPosition", p);
					tp.Ease(EaseType.EaseOutBack);
					tp.OnComplete(delegate {
						col.enabled = true;
						bMovedUp		= true;
					});
					HOTween.To(mGameItems[i].transform, 0.3f, tp);
					HOTween.To(mGameItems[i].transform, 0.3f, "localRotation", new Vector3(30, 30, 0), false, EaseType.Linear, 0);
					
					TweenParms tp2 = new TweenParms();
					// A relative 45 degree turn on z loops forever as a yoyo, so the child rocks
					// between its start angle and 45 degrees until it is killed.
					tp2.Prop("localRotation", new Vector3(0, 0, 45), true);
					tp2.Ease(EaseType.Linear);
					tp2.Loops(-1,  LoopType.Yoyo);
					HOTween.To(mGameItemShowers[i].transform, 1, tp2);
				}
				else {
					p.y = 0;
					HOTween.Kill(mGameItems[i].transform);
					HOTween.Kill(mGameItemShowers[i].transform);
					HOTween.To(mGameItems[i].transform, 0.3f, "localPosition", p, false, EaseType.EaseOutBack, 0);
					HOTween.To(mGameItems[i].transform, 0.3f, "localRotation", new Vector3(0, 0, 0), false, EaseType.Linear, 0);
					HOTween.To(mGameItemShowers[i].transform, 0.3f, "localRotation", new Vector3(0, 0, 0), false, EaseType.Linear, 0);
					mGameItems[i].collider.enabled = true;
				}
			}
		}
		else {
            // A repeat touch raises completion only after an item has finished rising at least
            // once.
            if(bMovedUp && OnItemCompleted != null)
            {
			    OnItemCompleted(sender);
            }
		}
		
		mSelectedItem	= sender;
		
		sender.RemoveEventFocus();
		return false;
	}
	
	public void Show ()
	{
		for (int i = 0; i < mGameItems.Count; i ++) {
			Vector3 p = mGameItems[i].transform.localPosition;
			p.y = 0;
			// Delays of 0, 0.3, 0.6 and 0.9 seconds stagger the items, and x and z stay where they
			// are.
			HOTween.To(mGameItems[i].transform, 0.3f, "localPosition", p, false, EaseType.EaseOutBack,  i * 0.3f);
		}
	}
	
	public void Hide ()
	{
		for (int i = 0; i < mGameItems.Count; i ++) {
			// Colliders are switched off so hidden items ignore touches, and Show does not switch
			// them back on.
			mGameItems[i].collider.enabled = false;
			Vector3 p 					   = mGameItems[i].transform.localPosition;
			p.y 						   = -72;
			HOTween.Kill(mGameItems[i].transform);
			HOTween.Kill(mGameItemShowers[i].transform);
			HOTween.To(mGameItems[i].transform, 0.3f, "localPosition", p, false, EaseType.Linear, 0);
			HOTween.To(mGameItems[i].transform, 0.3f, "localRotation", new Vector3(0, 0, 0), false, EaseType.Linear, 0f);
			HOTween.To(mGameItemShowers[i].transform, 0.3f, "localRotation", new Vector3(0, 0, 0), false, EaseType.Linear, 0f);
		}
	}
}
