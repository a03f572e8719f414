/*
 * Turns presses, drags and double taps on a full-screen NGUI collider into events for the far-view
 * camera and dog control. A press raises OnTouchBegin. Drags mark the touch as moved and raise
 * OnMoving with deltas scaled by UIRoot's pixelSizeAdjustment. On release, a physics ray decides
 * the result: a Ground hit raises OnTouchGround, and any other hit receives OnMainTouchClick only
 * if no drag happened. OnTouchEnd is raised on every release.
 */
using UnityEngine;

public class MainTouch : MonoBehaviour
{
    public delegate void EventMoving(Vector2 deltaInNgui);
    public delegate void EventTouchGround(Vector3 touchPosInWorld);
    public delegate void EventTouch();

    public event EventMoving OnMoving;
    public event EventTouchGround OnTouchGround;
    public event EventTouch OnTouchBegin;
    public event EventTouch OnTouchEnd;

    protected UIRoot mRoot;
    protected bool mIsMoved;

    //--------------------------------------
    void Start()
    {
        mRoot = GameObject.Find("UI Root").GetComponent<UIRoot>();
    }

    //--------------------------------------
    public void Enable(bool b)
    {
        // Switching the collider off stops this object from receiving NGUI touches at all.
        collider.enabled = b;
    }

    //--------------------------------------
    protected bool Ray2Go(out RaycastHit hit)
    {
        Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
        // Casts against every layer with no distance limit, so the first collider along the ray
        // wins.
        return Physics.Raycast(ray, out hit);
    }

    //--------------------------------------
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            mIsMoved = false;

            if (OnTouchBegin != null) OnTouchBegin();
        }
        else
        {
            RaycastHit rh;
            if (Ray2Go(out rh))
            {
                if (LayerMask.LayerToName(rh.collider.gameObject.layer).Equals("Ground"))
                {
                    if (OnTouchGround != null) OnTouchGround(rh.point);
                }
                else if (!mIsMoved)
                {
                    // Any object without an OnMainTouchClick receiver ignores the message.
                    rh.collider.gameObject.SendMessage("OnMainTouchClick",
                        SendMessageOptions.DontRequireReceiver);
                }
            }

            if (OnTouchEnd != null) OnTouchEnd();
        }
    }

    //--------------------------------------
    void OnDrag(Vector2 delta)
    {
        mIsMoved = true;

        // Scaling by pixelSizeAdjustment converts the screen-pixel drag into NGUI units.
        if (OnMoving != null) OnMoving(delta * mRoot.pixelSizeAdjustment);
    }

    //--------------------------------------
    void OnDoubleClick()
    {
        RaycastHit rh;
        if (Ray2Go(out rh))
        {
            rh.collider.gameObject.SendMessage("OnMainTouchDoubleClick",
                SendMessageOptions.DontRequireReceiver);
        }
    }
}
