/*
 * Three roughness measures, sand roughness, Strickler or Manning, with SandRoughness as zero.
 */
namespace Commander.Core.Base.Helpers.Roughness
{
	public enum RoughnessTypes
	{
		SandRoughness,
		Strickler,
		Manning
	}
}
