/*
 * Drives a multi-step dialog as an ordered map from step number to DialogSteps value. It keeps a
 * current step number, a set of steps to skip, and the back/next flags a view binds to. Steps come
 * from AddStep or InsertStep, and moves come from StepBack, StepNext, the StepID or Step setters,
 * or OnFinalizeChecked. FinalizeStep can refuse a move, then DoStep refreshes the flags, raises
 * change notifications, runs the PerformStep hook and fires OnStepChanged.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using MvvmCross.ViewModels;
using Commander.Core.Base.Helpers.Dialog;
using Commander.Core.Base.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Mediators;

namespace Commander.Core.Base.Model.Dialog
{
    public class BaseDialogObject : MvxNotifyPropertyChanged
    {
        #region Members, Properties

        public delegate void StepChangedEvent(object o, EventArgs e);
        public event StepChangedEvent OnStepChanged;

        /// <summary>
        /// Keys are step numbers; AddStep keeps them contiguous from 0 and InsertStep shifts later
        /// keys up by one, so Count - 1 is the last step.
        /// </summary>
        private readonly SortedDictionary<int, DialogSteps> _steps = new SortedDictionary<int, DialogSteps>();
        /// <summary>
        /// StepBack and StepNext jump over these, but setting StepID or Step can still reach them.
        /// </summary>
        private readonly ObservableCollection<DialogSteps> _ignoresteps = new ObservableCollection<DialogSteps>();
        /// <summary>
        /// int.MinValue means no current step, so Step returns DialogSteps.None until one is
        /// chosen.
        /// </summary>
        private int _stepid = int.MinValue;
        public SortedDictionary<int, DialogSteps> Steps
        {
            get { return _steps; }
        }
        public int StepID
        {
            get { return _stepid; }
            // The new value is kept only if it is below Count and FinalizeStep agrees (passed true
            // for a forward move); DoStep runs even when the move is refused.
            set
            {
                if (_stepid != value)
                {
                    if ((value < _steps.Count) && (FinalizeStep(_stepid < value)))
                    {
                        _stepid = value;
                    }
                    DoStep();
                }
            }
        }
        /// <summary>
        /// With three steps at step 2, StepBackEnabled becomes true and StepNextEnabled false;
        /// OnStepChanged gets the current DialogSteps as sender and null event data.
        /// </summary>
        private void DoStep()
        {
            StepBackEnabled = (_stepid != 0);
            StepNextEnabled = _stepid != _steps.Count - 1;

            RaisePropertyChanged(() => StepID);
            RaisePropertyChanged(() => Step);
            PerformStep();
            OnStepChanged?.Invoke(Step, null);
        }

        public DialogSteps Step
        {
            get
            {
                if (_steps.ContainsKey(_stepid))
                    return _steps[_stepid];
                return DialogSteps.None;
            }
            set 
            {
                // Unknown values are ignored; otherwise the first key holding the value goes
                // through StepID, so FinalizeStep still applies.
                if (_steps.ContainsValue(value))
                {
                    int id = _steps.Where(d => d.Value == value).Select(d => d.Key).FirstOrDefault();
                    StepID = id;
                }
            }
        }

        private bool _stepbackenabled = false;
        public bool StepBackEnabled
        {
            get { return _stepbackenabled; }
            set
            {
                if (_stepbackenabled != value)
                {
                    _stepbackenabled = value;
                    RaisePropertyChanged(() => StepBackEnabled);
                }
            }
        }

        private bool _stepnextenabled = false;
        public bool StepNextEnabled
        {
            get { return _stepnextenabled; }
            set
            {
                if (_stepnextenabled != value)
                {
                    _stepnextenabled = value;
                    RaisePropertyChanged(() => StepNextEnabled);
                    // Only changes to the next flag are broadcast to mediator colleagues.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DIALOG_UPDATE, null);
                }
            }
        }

        #endregion
        #region Construction

        public BaseDialogObject()
        { }

        #endregion
        #region Functions

        public virtual void InitializeSteps()
        {
            _steps.Clear();
            _stepid = int.MinValue;
        }

        /// <summary>
        /// Returning false vetoes the move made through the StepID setter.
        /// </summary>
        public virtual bool FinalizeStep(bool isnext)
        {
            return true;
        }
        /// <summary>
        /// Moves exactly one step without calling FinalizeStep again and without skipping ignored
        /// steps; a false result changes nothing.
        /// </summary>
        internal void OnFinalizeChecked(bool result, bool isnext)
        {
            if (result)
            {
                if (isnext)
                    _stepid++;
                else
                    _stepid--;
                DoStep();
            }
        }

        public virtual void PerformStep()
        { }

        public virtual void StepBack()
        {
            if (_stepbackenabled)
            {
                int _tmpid = _stepid;
                // Walks down past missing or ignored steps but stops at 0 even if step 0 is
                // ignored; from step 3 with step 2 ignored it lands on 1.
                do
                {
                    _tmpid--;
                }
                while (IgnoreStepID(_tmpid) && _tmpid != 0);
                StepID = _tmpid;
            }
        }

        public virtual void StepNext()
        {
            if (_stepnextenabled)
            {
                int _tmpid = _stepid;
                // Same walk upward, stopping at Count - 1 whether or not that step is ignored.
                do
                {
                    _tmpid++;
                }
                while (IgnoreStepID(_tmpid) && _tmpid < _steps.Count - 1);
                StepID = _tmpid;
            }
        }

        public void AddStep(DialogSteps step)
        {
            InsertStep(_steps.Count, step);
        }

        internal void InsertStep(DialogSteps step)
        {
            InsertStep(_stepid, step);
        }
        /// <summary>
        /// The new step goes right after index: 0:A, 1:B, 2:C with X inserted at 0 gives 0:A, 1:X,
        /// 2:B, 3:C. An index at or past Count adds at that key directly, and a value already
        /// present is not added again.
        /// </summary>
        internal void InsertStep(int index, DialogSteps step)
        {
            if (!_steps.ContainsValue(step))
            {
                if (index < _steps.Count)
                {
                    // Inserts Dialogs to StepDictionary
                    SortedDictionary<int, DialogSteps> tmp = new SortedDictionary<int, DialogSteps>(_steps);
                    _steps.Clear();
                    foreach (var item in tmp)
                    {
                        if (item.Key > index)
                            _steps.Add(item.Key + 1, item.Value);
                        else
                            _steps.Add(item.Key, item.Value);
                    }
                    _steps.Add(index + 1, step);
                }
                else
                {
                    _steps.Add(index, step);
                }
                // When the current number equals 99999999, StepID is set to index; otherwise only
                // the flags are recomputed, because Count changed and the current step may no
                // longer be last.
                if (_stepid == 99999999)
                {
                    StepID = index;
                }
                else
                {
                    StepBackEnabled = (_stepid != 0);
                    StepNextEnabled = _stepid != _steps.Count - 1;
                }
            }
        }

        public void AddIgnoreStep(DialogSteps step)
        {
            if (!_ignoresteps.Contains(step))
                _ignoresteps.Add(step);
        }
        public void RemoveIgnoreStep(DialogSteps step)
        {
            if (_ignoresteps.Contains(step))
                _ignoresteps.Remove(step);
        }

        private bool IgnoreStepID(int stepid)
        {
            return (!_steps.ContainsKey(stepid) || IgnoreStep(_steps[stepid]));
        }
        private bool IgnoreStep(DialogSteps step)
        {
            return _ignoresteps.Contains(step);
        }

        #endregion
    }
}
