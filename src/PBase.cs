using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Base of every scene controller; the scene's entry object is named "PBase". Awake runs
/// SuperAwake, Start runs SuperStart then InitGame, OnDestroy runs SuperDestroy. It gives the
/// scenes the game menu (the pop-up menu with its photo and home buttons), the snapshot panel,
/// camera moves and scene changes through LoadingScene. InitGame waits until the objects made in
/// SuperStart have started too.
/// </summary>
public class PBase : MonoBehaviour
{
	/// <summary>
	/// True while LoadingScene runs a scene change; a second GotoScene is ignored meanwhile.
	/// </summary>
	public static bool IsLoading = false;

	/// <summary>The game menu, anchored at the top left of the screen.</summary>
	protected GameObject mGameMenu;

	protected Snapshot mSnapshot;

	void Awake()
	{
		SuperAwake();
	}

	void Start()
	{
		SuperStart();
		Invoke("InitGame", 0f);
	}

	void OnDestroy()
	{
		SuperDestroy();
	}

	protected virtual void SuperAwake()
	{
		InitGameMenu();
	}

	protected virtual void SuperStart()
	{
	}

	protected virtual void InitGame()
	{
	}

	protected virtual void SuperDestroy()
	{
	}

	protected virtual PageNumber GetPageNum()
	{
		return PageNumber.None;
	}

	#region game menu
	protected void InitGameMenu()
	{
		mGameMenu = WJUtils.InstantiatePrefab("UI/Base/Prefabs/GameMenu", GameObject.Find("UI Root"), true);
		mGameMenu.name = "GameMenu";
		UIAnchor anchor = mGameMenu.GetComponent<UIAnchor>();
		anchor.side = UIAnchor.Side.TopLeft;
		anchor.runOnlyOnce = true;
		mGameMenu.AddComponent<LBPopupMenu>();
		PopupMenu menu = mGameMenu.AddComponent<PopupMenu>();
		menu.OnClickGoHome += OnMenuGoHome;
		menu.OnClickTakePhoto += DoSnapshot;
	}

	protected void OnMenuGoHome()
	{
		GotoScene(PageNumber.Main.ToString(), "LoadingScene");
	}
	#endregion

	#region scenes and camera
	protected void GotoScene(string sceneName, string loadingSceneName)
	{
		LoadingScene.GotoScene(sceneName, loadingSceneName);
	}

	/// <summary>Moves the main camera to the target's position and rotation.</summary>
	protected void MoveCamera(GameObject cameraTarget, float duration, TweenDelegate.TweenCallback onComplete, EaseType easeType)
	{
		Transform cam = Camera.main.transform;
		HOTween.Kill(cam);
		TweenParms parms = new TweenParms();
		parms.Prop("position", cameraTarget.transform.position);
		parms.Prop("rotation", cameraTarget.transform.rotation);
		parms.Ease(easeType);
		if (onComplete != null)
		{
			parms.OnComplete(onComplete);
		}
		HOTween.To(cam, duration, parms);
	}
	#endregion

	#region snapshot
	/// <summary>
	/// Takes a picture of the screen with the UI hidden (OnNotifySnapshotBefore/After), then shows
	/// the snapshot panel; closing it calls OnNotifySnapshotClose.
	/// </summary>
	protected void DoSnapshot()
	{
		if (mSnapshot != null)
		{
			return;
		}
		OnNotifySnapshotBefore();
		WJUtils.TakeScreenshot();
		OnNotifySnapshotAfter();

		GameObject panel = WJUtils.InstantiatePrefab("UI/Base/Prefabs/Snapshot", GameObject.Find("UI Root"), true);
		panel.name = "Snapshot";
		mSnapshot = panel.AddComponent<Snapshot>();
		string[] buttons = { "ButtonShare", "ButtonEmail", "ButtonPhotos", "ButtonClose" };
		foreach (string name in buttons)
		{
			WJUtils.FindComponent<UIButton>(panel, name).onClick.Add(new EventDelegate(mSnapshot, "OnSnapshotButtonClick"));
		}
		mSnapshot.OnClickClose += OnSnapshotClose;
	}

	protected void OnSnapshotClose()
	{
		Destroy(mSnapshot.gameObject);
		mSnapshot = null;
		OnNotifySnapshotClose();
	}

	protected virtual void OnNotifySnapshotBefore()
	{
	}

	protected virtual void OnNotifySnapshotAfter()
	{
	}

	protected virtual void OnNotifySnapshotClose()
	{
	}
	#endregion
}
