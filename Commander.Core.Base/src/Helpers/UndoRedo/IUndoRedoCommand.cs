/*
 * An undoable action: Execute applies it, and Unexecute is its counterpart for undo.
 */
namespace Commander.Core.Base.Helpers.UndoRedo
{
	public interface IUndoRedoCommand
	{
		void Execute();
		void Unexecute();
	}
}
