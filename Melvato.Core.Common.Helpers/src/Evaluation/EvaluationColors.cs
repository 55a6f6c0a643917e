namespace Melvato.Core.Common.Helpers.Evaluation
{
	/// <summary>
	/// Colour that marks how a value is rated: Green good, Yellow and Orange doubtful, Red bad;
	/// White and Black are the neutral text colours, None leaves the value unmarked.
	/// </summary>
	public enum EvaluationColors
	{
		None,
		White,
		Black,
		Green,
		Yellow,
		Orange,
		Red
	}
}
