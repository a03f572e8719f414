/*
 * Runs a scene change through a persistent loading screen. GotoScene stores the target, sets
 * PBase.IsLoading and adds the loading scene. The loading object survives scene loads, fades in,
 * loads a blank scene to free memory, starts the async load 0.3 s later and polls it every 0.1 s.
 * After the minimum time it fades out, destroys itself and clears IsLoading.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class LoadingScene : MonoBehaviour 
{
	public static float FADE_TIME = 0.4f;
	public static float LOADING_MIN_TIME = 2.0f;
	
	private AsyncOperation m_asyncLoading = null;
	
	//load start
	private float m_startLoadingTime;
	
	public enum FadeType
	{
		Camera_Fade,
		Fade_01,
	};

	public FadeType LoadingFadeType = FadeType.Fade_01;
	
	protected LoadingFade mLoadingFade;

	static string ToNextScene = string.Empty;
	public static void GotoScene(string toSceneKey, string loadingSceneName = "LoadingScene", float fade_time = 0.3f, float loading_min_time = 0) 
	{	
		// Requests made while a load is running are dropped.
		if(PBase.IsLoading)
			return;

		FADE_TIME = fade_time;
		// The default of 0 replaces the 2-second initial value, so no minimum applies unless one
		// is passed.
		LOADING_MIN_TIME = loading_min_time;
		ToNextScene = toSceneKey;
		PBase.IsLoading = true;
		Application.LoadLevelAdditive(loadingSceneName);
		GameObject go = GameObject.Find("_LBLibraryUnity_");
		if(go != null) {
			go.transform.parent = null;
		}
	}
	
	void Awake()
	{
		if(LoadingFadeType == FadeType.Camera_Fade) {
			mLoadingFade = LoadingCameraFade.Create(gameObject);
		}
		else {
			mLoadingFade = LoadingFade01.Create(gameObject);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad(gameObject);
		mLoadingFade.FadeIn(FADE_TIME, LoadNextScene);
	}
	
	void LoadNextScene()
	{
		m_startLoadingTime = Time.realtimeSinceStartup;
		Application.LoadLevel("LoadingBlankScene");
	
		Invoke ("LoadNextSceneAsync", 0.3f);
	}

	void LoadNextSceneAsync()
	{
		Debug.Log("Start Load Scene Async.");
		if (ToNextScene != string.Empty)
		{
			m_asyncLoading = Application.LoadLevelAsync(ToNextScene);
			InvokeRepeating("CheckLoadProgress", 0.1f, 0.1f);
			ToNextScene = string.Empty;
		}
	}
	
	void CheckLoadProgress()
	{
		if(m_asyncLoading.isDone)
		{
			CancelInvoke("CheckLoadProgress");
			
			// Pads the load to the minimum time: with a 2 s minimum and loading done after 1.2 s,
			// LoadComplete waits 0.8 s.
			float rtsWait = LOADING_MIN_TIME - (Time.realtimeSinceStartup - m_startLoadingTime);
			if(rtsWait < 0) rtsWait = 0;
			
			Invoke("LoadComplete", rtsWait);
		}
	}
	
	void LoadComplete()
	{
		mLoadingFade.FadeOut(FADE_TIME, ReleaseSelf);
	}
	
	void ReleaseSelf()
	{
		DestroyImmediate(gameObject, true);
		PBase.IsLoading = false;
	}
}
