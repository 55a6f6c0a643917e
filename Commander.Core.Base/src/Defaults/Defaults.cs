namespace Commander.Core.Base.Defaults
{
	/// <summary>
	/// Return codes shared by the parts. RET_OK is the code the station save returns when the
	/// station was saved (0); any other code means it was not.
	/// </summary>
	public static class Defaults
	{
		public const int RET_OK = 0;
	}
}
