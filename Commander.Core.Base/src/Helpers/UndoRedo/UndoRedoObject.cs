/*
 * Keeps an unlimited undo/redo history of IUndoRedoCommand objects in two stacks. AddCommand runs
 * a command, records it and wipes the redo history. Undo and Redo move up to the requested number
 * of commands between the stacks, unexecuting or re-executing each one. Every change re-raises
 * UndoEnabled and RedoEnabled for binding. Undo, Redo and AddCommand also broadcast
 * MEDIATOR_TQ_DATA_UNDOREDO, while Clear does not.
 */
using Commander.Core.Base.Helpers.Mediators;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Commander.Core.Base.Helpers.UndoRedo
{
    public class UndoRedoObject : MvxNotifyPropertyChanged
    {
        #region fields (PRIVATE)

        // Unlimited undo/redo,
        // See http://www.codeproject.com/KB/cs/GeneralUndoRedo.aspx for limited undo/redo.
        private readonly Stack<IUndoRedoCommand> _undocommands = new Stack<IUndoRedoCommand>();
        /// <summary>
        /// The most recently undone command sits on top, so Redo replays in reverse order of
        /// undoing.
        /// </summary>
        private readonly Stack<IUndoRedoCommand> _redocommands = new Stack<IUndoRedoCommand>();

        #endregion

        #region properties > get - get only (PUBLIC)

        public bool UndoEnabled
        {
            get
            {
                return (_undocommands.Count != 0);
            }
        }

        public bool RedoEnabled
        {
            get
            {
                return (_redocommands.Count != 0);
            }
        }

        #endregion

        #region methods (PUBLIC)

        public void Clear()
        {
            _undocommands.Clear();
            _redocommands.Clear();
            RaisePropertyChanged(() => UndoEnabled);
            RaisePropertyChanged(() => RedoEnabled);
        }

        /// <summary>
        /// If levels exceeds the stack size, everything is undone; for example, with 3 commands,
        /// Undo(5) undoes all three and its last two passes do nothing. Zero or negative levels
        /// leave the stacks alone but still send the notifications.
        /// </summary>
        public void Undo(int levels)
        {
            for (int n = 1; n <= levels; ++n)
            {
                if (_undocommands.Count != 0)
                {
                    IUndoRedoCommand cmd = _undocommands.Pop();
                    // Pop happens before Unexecute, so if Unexecute throws, the command is left in
                    // neither stack.
                    cmd.Unexecute();
                    _redocommands.Push(cmd);
                }
            }
            RaisePropertyChanged(() => UndoEnabled);
            RaisePropertyChanged(() => RedoEnabled);
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_DATA_UNDOREDO, null);
        }

        public void Redo(int levels)
        {
            for (int n = 1; n <= levels; ++n)
            {
                if (_redocommands.Count != 0)
                {
                    IUndoRedoCommand cmd = _redocommands.Pop();
                    cmd.Execute();
                    _undocommands.Push(cmd);
                }
            }
            RaisePropertyChanged(() => UndoEnabled);
            RaisePropertyChanged(() => RedoEnabled);
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_DATA_UNDOREDO, null);
        }

        public void AddCommand(IUndoRedoCommand command)
        {
            // Execute runs before the push, so a command that throws is never recorded and the
            // redo history stays intact.
            command.Execute();
            _undocommands.Push(command);
            // Any new command discards the redo history, because those commands were undone from a
            // state that no longer exists.
            _redocommands.Clear();
            RaisePropertyChanged(() => UndoEnabled);
            RaisePropertyChanged(() => RedoEnabled);
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_DATA_UNDOREDO, null);
        }

        #endregion
    }
}
