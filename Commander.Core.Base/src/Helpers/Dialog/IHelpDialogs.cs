namespace Commander.Core.Base.Helpers.Dialog
{
	/// <summary>
	/// Shows the help file of the program, as a whole or opened at one topic.
	/// </summary>
	public interface IHelpDialogs
	{
		void ShowHelp(string helpfile);

		void ShowHelpTopic(string helpfile, string helptopic);
	}
}
