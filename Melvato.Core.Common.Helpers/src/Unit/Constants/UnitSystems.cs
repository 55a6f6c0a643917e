namespace Melvato.Core.Common.Helpers.Unit.Constants
{
	/// <summary>
	/// Metric (SI) or imperial units; NONE where a unit belongs to neither.
	/// </summary>
	public enum UnitSystems
	{
		NONE,
		SI,
		IMPERIAL
	}
}
