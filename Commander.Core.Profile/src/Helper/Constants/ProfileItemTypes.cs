/*
 * Profile item kinds with implicit values starting at zero. None is 0, and inserting a member
 * renumbers every later one.
 */
namespace Commander.Core.Profile.Helper.Constants
{
	/// <summary>
	/// Profile item types.
	/// </summary>
	public enum ProfileItemTypes
	{
		None,
		Circle,
		CircleSegment,
		Rectangle,
		Trapeze,
		Point,
		FormCircle,
        FormOvoid,
        FormOvoidLinzer,
        FormArch,
		FormHorseshoe,
		FormEllipse
	}
}
