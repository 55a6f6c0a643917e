namespace Commander.Core.Base.Constants
{
	/// <summary>
	/// Result codes of the XML load and save commands, returned as int: CMD_OK when the command
	/// went through, CMD_DECL when it was declined (wrong or missing content).
	/// </summary>
	public enum CmdErrors
	{
		CMD_OK = 0,
		CMD_DECL = 1
	}
}
