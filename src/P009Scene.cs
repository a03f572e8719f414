using UnityEngine;

/// <summary>
/// Photo scene: the selected dog and the princess walk to their places, one finger pans the camera
/// and two move it along z, and the photo button takes a snapshot.
/// </summary>
public class P009Scene : PMiniGame {

	protected P009Dog				mDog;
	protected P009Princess			mPrincess;
	protected P009CameraControl		mCameraControl;

	protected override void SuperAwake()
	{
		base.SuperAwake();
		// The camera's pinch takes two fingers.
		Input.multiTouchEnabled = true;
	}

	protected override void SuperStart()
	{
		base.SuperStart();
		InitDog();
		InitPrincess();
		InitCameraControl();
		InitPhotoBtn();
	}

	protected override void InitGame()
	{
		base.InitGame();
		mDog.BeginMove();
		mDog.MoveToDestination();
		mPrincess.BeginMove();
		mPrincess.MoveToDestination();
	}

	protected void InitDog()
	{
		mDog = P009Dog.Replace(GameManager.Instance.SelectedDogKey, GameObject.Find("DogPos"));
		mDog.Initialize();
		mDog.DestPos = GameObject.Find("DogTarget").transform.position;
		// The dog's own carving must be off while its agent moves.
		mDog.MakeSelfObstacle(false);
		mDog.MakeAgentEnable(true);
	}

	protected void InitPrincess()
	{
		mPrincess = GameObject.Find("Princess").AddComponent<P009Princess>();
		mPrincess.Initialize();
		mPrincess.DestPos = GameObject.Find("PrincessTarget").transform.position;
		mPrincess.MakeSelfObstacle(false);
		mPrincess.MakeAgentEnable(true);
	}

	protected void InitCameraControl()
	{
		mCameraControl = Camera.main.gameObject.AddComponent<P009CameraControl>();
		mCameraControl.EnableCameraControl(true);
	}

	protected void InitPhotoBtn()
	{
		GameObject photo = GameObject.Find("UI Root/Screen_TopRight/Photo");
		UIButton button = photo.GetComponent<UIButton>();
		button.onClick.Add(new EventDelegate(photo.AddComponent<P009ButtonEffect>(), "OnButtonClick"));
		button.onClick.Add(new EventDelegate(this, "DoSnapshot"));
	}

	protected override PageNumber GetPageNum()
	{
		return PageNumber.P009;
	}
}
