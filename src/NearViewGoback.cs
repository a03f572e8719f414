/*
 * Shows a top-left bar with Goback and Photo buttons and passes each button's click on as a public
 * event. The bar slides in and out horizontally. Generate creates it under Screen_TopLeft, and
 * Start wires the buttons and parks the bar off screen at x = -128. Show and Hide move the bar
 * between there and zero.
 */
using UnityEngine;
using Holoville.HOTween;

public class NearViewGoback : MonoBehaviour
{
    protected GameObject mPhoto;
    protected GameObject mGoback;


    public event ED_Void OnTakePhoto;
    public event ED_Void OnGoback;


    public static NearViewGoback Generate()
    {
        GameObject go = WJUtils.InstantiatePrefab("UI/Game/Prefabs/NearViewGoBack", GameObject.Find("Screen_TopLeft"), true);
        return go.AddComponent<NearViewGoback>();
    }

    private void Start()
    {
        mGoback = WJUtils.FindGameObjectByName(gameObject, "Goback");
        UIButton goback = mGoback.GetComponent<UIButton>();
        // NGUI's EventDelegate finds the handler by method name, so renaming OnClickGoback or
        // OnClickPhoto breaks the link.
        goback.onClick.Add(new EventDelegate(this, "OnClickGoback"));

        mPhoto = WJUtils.FindGameObjectByName(gameObject, "Photo");
        goback = mPhoto.GetComponent<UIButton>();
        goback.onClick.Add(new EventDelegate(this, "OnClickPhoto"));

        transform.localPosition = new Vector3(-128, 0, 0);
    }

    protected void OnClickGoback()
    {
        if (OnGoback != null)
        {
            OnGoback();
        }
    }


    protected void OnClickPhoto()
    {
        if (OnTakePhoto != null)
        {
            OnTakePhoto();
        }
    }

    public void Show(float delay = 0)
    {
        mPhoto.collider.enabled = true;
        mGoback.collider.enabled = true;
        HOTween.Kill(transform);
        HOTween.To(transform, 0.15f, "localPosition", new Vector3(0, 0, 0), false, EaseType.EaseOutBack, delay);
    }

    /// <summary>
    /// Colliders are turned off at once, before the slide-out ends, so the buttons take no clicks
    /// while leaving; Show turns them back on as soon as it starts.
    /// </summary>
    public void Hide()
    {
        HOTween.Kill(transform);
        HOTween.To(transform, 0.15f, "localPosition", new Vector3(-128, 0, 0), false, EaseType.EaseInBack, 0f);
        mPhoto.collider.enabled = false;
        mGoback.collider.enabled = false;
    }
}
