/*
 * Synchronisation direction, none, import or export, with None as zero.
 */
namespace Commander.Core.Base.Helpers.Synchronize
{
	public enum SynchronizeModes
	{
		None, Import, Export
	}
}
