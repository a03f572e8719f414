/// <summary>
/// One shared instance of T, made on first use.
/// </summary>
public class Singleton<T> where T : class, new()
{
	protected static T msInstance;

	public static T Instance
	{
		get
		{
			if (msInstance == null)
			{
				msInstance = new T();
			}
			return msInstance;
		}
	}
}
