/*
 * Access levels with explicit numbers that skip 3; Old through TracerWithAMPTrial follow as 8 to
 * 11.
 */
namespace Commander.Core.Base.Helpers.ProgramMode
{
	public enum AuthorizationType
	{
		Normal = 0,
		Expert = 1,
		Administrator = 2,
		Overlay = 4,
		Online = 5,
		Remote = 6,
		Service = 7,
		Old,
		Pro,
		AsSimpleApp,
		TracerWithAMPTrial
	}
}
