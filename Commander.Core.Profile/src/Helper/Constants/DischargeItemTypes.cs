/*
 * Discharge item categories. The profile-item converter produces only None, Point, Shape and Form.
 */
namespace Commander.Core.Profile.Helper.Constants
{
	public enum DischargeItemTypes
    {
		None = 0,
		Point = 1,
		Shape = 2,
		Form = 3,
        Sediment = 4,
        AreaRed = 5,
    }
}
