/// <summary>
/// Animation kinds of the framework's dialogs.
/// </summary>
public class WJAction
{
	public enum DialogAnimationType
	{
		None,
		Scale,
	}
}
