using UnityEngine;

/// <summary>
/// Lets a finger drag a rigidbody: while held it is pulled toward the finger (at the depth it was
/// touched) by a spring, with Drag and AngularDrag on the body and the pull's velocity damped by
/// AngularDamping; on release the body's own drags come back.
/// </summary>
public class LBDragRigidBody : MonoBehaviour
{
	public delegate void EventDrag(LBDragRigidBody sender);

	public event EventDrag OnTouchBegin;
	public event EventDrag OnMoving;
	public event EventDrag OnTouchEnd;

	public float Spring = 50f;
	public float Drag = 10f;
	public float AngularDrag = 5f;
	public float AngularDamping = 5f;

	protected bool mHeld = false;
	protected float mDepth;
	protected Vector3 mTarget;
	protected float mOldDrag;
	protected float mOldAngularDrag;

	void OnPress(bool isPressed)
	{
		if (!enabled)
		{
			return;
		}
		Rigidbody body = rigidbody;
		if (isPressed)
		{
			mHeld = true;
			mDepth = Camera.main.WorldToScreenPoint(transform.position).z;
			mTarget = transform.position;
			mOldDrag = body.drag;
			mOldAngularDrag = body.angularDrag;
			if (OnTouchBegin != null)
			{
				OnTouchBegin(this);
			}
			body.drag = Drag;
			body.angularDrag = AngularDrag;
		}
		else if (mHeld)
		{
			mHeld = false;
			body.drag = mOldDrag;
			body.angularDrag = mOldAngularDrag;
			if (OnTouchEnd != null)
			{
				OnTouchEnd(this);
			}
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (!enabled || !mHeld)
		{
			return;
		}
		Vector2 pos = UICamera.currentTouch.pos;
		mTarget = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, mDepth));
		if (OnMoving != null)
		{
			OnMoving(this);
		}
	}

	void FixedUpdate()
	{
		if (!mHeld)
		{
			return;
		}
		Rigidbody body = rigidbody;
		if (body.isKinematic)
		{
			body.MovePosition(mTarget);
			return;
		}
		Vector3 pull = (mTarget - transform.position) * Spring * 10f;
		body.velocity += (pull - body.velocity * AngularDamping) * Time.deltaTime;
	}
}
