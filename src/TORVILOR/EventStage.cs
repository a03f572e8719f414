namespace TORVILOR
{
	/// <summary>
	/// Handler of a stage's enter, update or exit.
	/// </summary>
	public delegate void EventStage(Stage stage);
}
