using UnityEngine;

/// <summary>
/// A component that redraws itself lazily: Dirty() asks for a Refresh, which runs once in the next
/// Update however often it was asked for.
/// </summary>
public class DirtyObject : MonoBehaviour
{
	protected bool mIsDirty = true;

	public void Dirty()
	{
		mIsDirty = true;
	}

	void Update()
	{
		if (!mIsDirty)
		{
			return;
		}
		mIsDirty = false;
		Refresh();
	}

	protected virtual void Refresh()
	{
	}
}
