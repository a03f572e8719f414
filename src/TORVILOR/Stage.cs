namespace TORVILOR
{
	/// <summary>
	/// One named stage of a StagePerformer with its handlers, and how long it has been running.
	/// </summary>
	public class Stage
	{
		public string Name;
		/// <summary>Updates since the stage was entered (1 on the first update).</summary>
		public int LoopTimes;
		/// <summary>Seconds since the stage was entered.</summary>
		public float TickTime;

		public EventStage OnEnter;
		public EventStage OnUpdate;
		public EventStage OnExit;

		public Stage(string name, EventStage onEnter, EventStage onUpdate, EventStage onExit)
		{
			Name = name;
			OnEnter = onEnter;
			OnUpdate = onUpdate;
			OnExit = onExit;
		}
	}
}
