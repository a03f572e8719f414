namespace TALVAREN
{
	/// <summary>
	/// What an IK chain's tail is led by.
	/// </summary>
	public class IKProcessor
	{
		public enum IKTailType
		{
			/// <summary>The tail reaches for a world position (IKAnim.IKTailPos).</summary>
			Position,
		}
	}
}
