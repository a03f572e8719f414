using System.Collections.Generic;
using UnityEngine;

namespace TORVILOR
{
	/// <summary>
	/// A state machine of named stages. SetNextStage only asks for a change; the next Update leaves
	/// the current stage, enters the new one, then updates it.
	/// </summary>
	public class StagePerformer
	{
		protected Dictionary<string, Stage> mStages = new Dictionary<string, Stage>();
		protected Stage mCurStage;
		protected string mNextStage;

		public void Add(string name, EventStage onEnter, EventStage onUpdate, EventStage onExit)
		{
			mStages[name] = new Stage(name, onEnter, onUpdate, onExit);
		}

		public void SetNextStage(string name)
		{
			if (!mStages.ContainsKey(name))
			{
				Debug.LogError("StagePerformer: no stage " + name);
				return;
			}
			mNextStage = name;
		}

		/// <summary>The current stage's name; empty before the first stage is entered.</summary>
		public string GetCurStage()
		{
			return mCurStage != null ? mCurStage.Name : string.Empty;
		}

		public Stage GetCurStageInstance()
		{
			return mCurStage;
		}

		public void Update(float deltaTime)
		{
			if (mNextStage != null)
			{
				string next = mNextStage;
				mNextStage = null;
				if (mCurStage != null && mCurStage.OnExit != null)
				{
					mCurStage.OnExit(mCurStage);
				}
				mCurStage = mStages[next];
				mCurStage.LoopTimes = 0;
				mCurStage.TickTime = 0f;
				if (mCurStage.OnEnter != null)
				{
					mCurStage.OnEnter(mCurStage);
				}
			}
			if (mCurStage != null)
			{
				mCurStage.TickTime += deltaTime;
				mCurStage.LoopTimes++;
				if (mCurStage.OnUpdate != null)
				{
					mCurStage.OnUpdate(mCurStage);
				}
			}
		}
	}
}
