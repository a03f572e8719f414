/*
 * Re-raises the OnMainTouchClick and OnMainTouchDoubleClick messages that MainTouch sends to a hit
 * object as C# events.
 */
using UnityEngine;

public class MainTouchEventDelegate : MonoBehaviour
{
    public event ED_Void OnClick;
    public event ED_Void OnDoubleClick;

    //--------------------------------------
    void OnMainTouchClick()
    {
        if (OnClick != null)
            OnClick();
    }

    //--------------------------------------
    void OnMainTouchDoubleClick()
    {
        if (OnDoubleClick != null)
            OnDoubleClick();
    }
}
