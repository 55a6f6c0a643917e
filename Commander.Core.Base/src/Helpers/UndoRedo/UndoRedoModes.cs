/*
 * Thirteen kinds of undoable change, numbered 0 to 12, with None as zero.
 */
namespace Commander.Core.Base.Helpers.UndoRedo
{
	public enum UndoRedoModes
	{
		None,
		Shift,
		Add,
		NewMeasurement,
		NewSensor,
		NewID,
		Update,
		NoChanges,
		InsertItem,
		ReplaceItem,
		AddItem,
		InsertValue,
		ReplaceValue
	}
}
