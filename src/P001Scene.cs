/*
 * Runs the dress-up mini game: it places the selected dog, builds its dress chest and wires the Ok
 * button. The player spins the dog by dragging and taps it for a hit animation. Choosing a dress
 * shows Ok in place of Home, and pressing Ok reports the game complete. A hint sound plays after 8
 * idle seconds and then every 8 seconds, and each interaction restarts that wait through
 * WaitHintVoice.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

public class P001Scene : PMiniGame
{
	protected Dog mDog;

	/// <summary>
	/// Target yaw in degrees, built up by drags. ResetDogLookat puts it back to 180, the facing set
	/// in InitDog.
	/// </summary>
	protected float mDogRotateAngle = 180f;

	protected bool mTouchDogMoved;

	protected UIButton mBtnOk;

	protected DressChest mDressChest;

    protected override void SuperAwake()
    {
        base.SuperAwake();
    }

    protected override void SuperStart()
    {
        base.SuperStart();
		InitDog();
		InitDressChest();
		InitOkBtn();
		WaitHintVoice();
    }

    protected override void InitGame()
    {
        base.InitGame();
    }

    protected void InitOkBtn()
    {
        mBtnOk = GameObject.Find("Ok").GetComponent<UIButton>();
        mBtnOk.onClick.Add(new EventDelegate(this, "OnClickGoback"));
        mBtnOk.gameObject.SetActive(false);
    }

    protected void InitDressChest()
    {
		this.mDressChest = DressChest.Generate(this.mDog);
		this.mDressChest.OnSwapDressLocation = delegate
		{
            ResetDogLookat();
            WaitHintVoice();
		};
		this.mDressChest.OnSelectDress = delegate
		{
            // Only the first selection swaps Home for Ok, but every selection spawns the star
            // effect on Ok.
            if (!this.mBtnOk.gameObject.activeSelf)
			{
				this.mBtnOk.gameObject.SetActive(true);
				this.mBtnHome.gameObject.SetActive(false);
			}
			WJUtils.InstantiatePrefab("Particles/Star/Star_05", this.mBtnOk.gameObject, true);
            WaitHintVoice();
		};
    }

    protected void InitDog()
    {
		this.mDog = Dog.Replace(Singleton<GameManager>.Instance.SelectedDogKey, GameObject.Find("DogPos"), true);
		this.mDog.CurShadowType = Dog.ShadowType.Plane;
		this.mDog.PlayAnimation("Idle_01", WrapMode.Loop, 0f, 0.9f);
		this.mDog.OnAnimationCompletedWithName += new Entity.AnimationCompletedWithName(this.OnDogAnimationCompleted);
		this.mDog.transform.localRotation = Quaternion.Euler(0f, this.mDogRotateAngle, 0f);
		DragObject dragObject = this.mDog.gameObject.AddComponent<DragObject>();
		dragObject.CanDragMove = false;
		dragObject.NoTouchEffect = true;
		dragObject.OnTouchBegin +=  new DragObject.EventTouchBegin(this.OnTouchDogBegin);
		dragObject.OnTouchEnd += new DragObject.EventTouchEnd(this.OnTouchDogEnd);
		dragObject.OnMoving += new DragObject.EventMoving(this.OnDogMoving);
    }

    protected void ResetDogLookat()
    {
        // The collider stays off while the dog turns back to 180 over 0.6 s, so a touch can't
        // start a new spin mid-tween; OnComplete turns it back on.
        mDog.collider.enabled = false;
        HOTween.Kill(mDog.transform);
        TweenParms param = new TweenParms();
        param.Prop("localRotation", new Vector3(0, 180, 0));
        param.Ease(EaseType.EaseOutBack);
        param.OnComplete(delegate
        {
            mDog.collider.enabled = true;
        });
        HOTween.To(mDog.transform, 0.6f, param);
        mDogRotateAngle = 180;
    }

    protected void WaitHintVoice()
    {
        // Cancelling first keeps a single pending hint, so repeated calls just push the next hint
        // 8 seconds later.
        CancelInvoke("OnHintVoice");
        Invoke("OnHintVoice", 8.0f);
    }

    protected bool OnTouchDogBegin(DragObject sender)
    {
        mTouchDogMoved = false;
        return false;    
    }

	protected bool OnDogMoving(DragObject sender, Vector2 delta)
	{
        // Yaw changes by a third of a degree per unit of drag, so a delta.x of 30 turns the target
        // 10 degrees. The previous tween is killed, so each move retargets from wherever the dog
        // is now.
        mDogRotateAngle -= (delta.x / 3);
        HOTween.Kill(mDog.transform);
        HOTween.To(mDog.transform, 0.15f, "localRotation", Quaternion.Euler(0, mDogRotateAngle, 0));
        mTouchDogMoved = true;
        WaitHintVoice();
	   return false;
	}

	protected bool OnTouchDogEnd(DragObject sender)
	{
		if (!this.mTouchDogMoved)
		{
            // A tap with no drag plays Hit_01 or Hit_02 with even odds, since Range(0, 2) returns
            // 0 or 1. Stopping the sound first makes it restart.
            mDog.PlayAnimation((UnityEngine.Random.Range(0, 2) == 0 ? "Hit_02" : "Hit_01"), WrapMode.Loop, 0.15f, 0.9f);
            Common.StopSoundEffect("P001:008");
            Common.PlaySoundEffect("P001:008");
		}
		WaitHintVoice();
		return true;
	}

    protected void OnDogAnimationCompleted(string name, Entity sender, int loopTimes)
    {
        switch (name)
        {
            case "Idle_01":
                // When Idle_01 reports two loops, a random special animation plays. When any other
                // animation completes, the dog returns to Idle_01.
                if (loopTimes == 2)
                {
                    mDog.PlayAnimation((UnityEngine.Random.Range(0, 2) == 0 ? "Special_01" : "Special_02"), WrapMode.Loop, 0.1f, 0.9f);
                }
                break;
            default:
                mDog.PlayAnimation("Idle_01", WrapMode.Loop, 0.1f, 0.9f); 
                break;
        }
    }

    protected override void OnClickGoback()
    {
        base.OnClickGoback();
        Singleton<GameManager>.Instance.CompleteGame(Singleton<GameManager>.Instance.SelectedDogKey, GetPageNum());
    }

    protected void OnHintVoice()
	{
		// The hint stays silent while any popup is open, but it still reschedules itself.
		if (PopupBoxBase.PopupCount == 0)
		{
			Common.PlaySoundEffect("P001:004");
		}
		this.Invoke("OnHintVoice", 8.0f);
	}

    protected override void OnNotityPurchased()
    {
        base.OnNotityPurchased();
		this.mDressChest.RefreshAllDressItems();
    }

    protected override void OnNotityGetFree(string getFreeLockKey, int rewarded)
    {
        base.OnNotityGetFree(getFreeLockKey, rewarded);
		this.mDressChest.RefreshAllDressItems();
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P001;
    }
}
