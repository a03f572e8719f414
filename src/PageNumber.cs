/// <summary>
/// The game's pages; a page's name is its scene's name and its GameTemplate key.
/// </summary>
public enum PageNumber
{
	None,
	Main,
	P001,
	P002,
	P003,
	P004,
	P005,
	P006,
	P007,
	P009,
}
