using UnityEngine;

/// <summary>
/// A lock laid over an item: while it waits to unlock it takes the item's touches (its collider
/// covers the item and sits above it), and a tap offers the reward video of GetFreeKey, or the
/// store when no video is ready. Subclasses decide in Refresh when it unlocks.
/// </summary>
public class LockObject : DirtyObject
{
	public enum State
	{
		Unlocked,
		WaitUnLock,
	}

	/// <summary>The lock's picture.</summary>
	public GameObject LockObj;

	protected State mCurState = State.WaitUnLock;
	protected bool mIsFirstDo = true;

	public string GetFreeKey { get; set; }

	void Start()
	{
		SuperStart();
	}

	void OnDestroy()
	{
		WJUtils.OnGetFreeRewardVideoClose -= OnNotityGetFree;
	}

	protected virtual void SuperStart()
	{
		CoverParent();
		WJUtils.OnGetFreeRewardVideoClose += OnNotityGetFree;
	}

	/// <summary>Sizes the lock's collider to the item under it and puts the lock above it.</summary>
	protected void CoverParent()
	{
		UIWidget[] items = transform.parent != null ? transform.parent.GetComponents<UIWidget>() : new UIWidget[0];
		UIWidget[] own = GetComponents<UIWidget>();
		UIWidget widget = own.Length > 0 ? own[0] : gameObject.AddComponent<UIWidget>();
		BoxCollider[] boxes = GetComponents<BoxCollider>();
		BoxCollider box = boxes.Length > 0 ? boxes[0] : gameObject.AddComponent<BoxCollider>();
		if (items.Length > 0)
		{
			widget.depth = items[0].depth + 1;
			widget.SetDimensions(items[0].width, items[0].height);
		}
		box.size = new Vector3(widget.width, widget.height, 0f);
	}

	void OnClick()
	{
		if (mCurState != State.WaitUnLock)
		{
			return;
		}
		if (GetFreeKey != string.Empty && WJUtils.IsGetFreeRewardVideoReady(true))
		{
			WJUtils.PlayGetFreeRewardVideo(GetFreeKey, true);
		}
		else
		{
			Store.ShowMiniStore(Store.StoreType.Games);
		}
	}

	void OnNotityGetFree(string getFreeLockKey, int rewarded)
	{
		if (getFreeLockKey == GetFreeKey)
		{
			Dirty();
		}
	}
}
