namespace Melvato.Core.Common.Helpers.Mediators
{
	/// <summary>
	/// Message names of the common part; each value is its own name.
	/// </summary>
	public static class MediatorBaseConstants
	{
		public const string MEDIATOR_LICENSE_MODULE_SELECT = "MEDIATOR_LICENSE_MODULE_SELECT";
		public const string MEDIATOR_LICENSE_MODULE_ACTIVATEDEMOVERSION = "MEDIATOR_LICENSE_MODULE_ACTIVATEDEMOVERSION";
		public const string MEDIATOR_LICENSE_MODULE_INFORMATION = "MEDIATOR_LICENSE_MODULE_INFORMATION";
		public const string MEDIATOR_LICENSE_MODULE_UNREGISTER = "MEDIATOR_LICENSE_MODULE_UNREGISTER";
		public const string MEDIATOR_UPDATE_MAINWINDOW_TITLE = "MEDIATOR_UPDATE_MAINWINDOW_TITLE";
	}
}
