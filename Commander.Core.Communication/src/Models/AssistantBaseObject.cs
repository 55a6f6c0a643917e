/*
 * Runs a step-by-step assistant: an ordered list of AssistantSteps keyed by position, a current
 * position, and back/next flags that UI bindings read. Derived classes fill the list in
 * InitializeSteps and override FinalizeStep and PerformStep, or their async forms, to block
 * leaving a step and to act on entering one. The StepID setter and SetStepId ask the finalize hook
 * before moving, then call the perform hook and raise OnStepChanged. The insert and remove helpers
 * rebuild the dictionary so keys follow list order, then refresh the back/next flags. While a
 * communication object runs or waits, the exposed back/next flags read false, and ManualCancel
 * cancels that job, moves to a Disconnect step, or reports that neither applies.
 */
using Commander.Core.Base.Model.Config;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Lng;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Commander.Core.Communication.Models
{
    public class AssistantBaseObject : MvxNotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Exposed both as this public field and through the read-only NavigationService property;
        /// the constructor sets it.
        /// </summary>
        public IMvxNavigationService _navigationservice;
        public IMvxNavigationService NavigationService { get => _navigationservice; }

        /// <summary>
        /// Singleton instances read once at construction; being internal, derived assistants in
        /// this assembly use them directly.
        /// </summary>
        internal readonly LanguageMng LngMng = LanguageMng.Instance;
        internal readonly ConfigObject Config = ConfigObject.Instance;
        internal readonly ConfigSession ConfigSession = ConfigSession.Instance;


        string _textcaption = "";
        public string TextCaption
        {
            get { return _textcaption; }
            set
            {
                _textcaption = value;
                RaisePropertyChanged(() => TextCaption);
            }
        }


        string _textinfo = "";
        public string TextInfo
        {
            get { return _textinfo; }
            set
            {
                _textinfo = value;
                RaisePropertyChanged(() => TextInfo);
            }
        }


        AssistantJobs _job;
        public AssistantJobs Job
        {
            get { return _job; }
            set
            {
                _job = value;
                RaisePropertyChanged(() => Job);
            }
        }


        /// <summary>
        /// Steps in display order: the key is the position and the value is the step shown there. A
        /// step appears at most once when added through the insert helpers, since InsertStep skips
        /// duplicates and InsertSteps removes them first.
        /// </summary>
        readonly SortedDictionary<int, AssistantSteps> _steps;
        public SortedDictionary<int, AssistantSteps> Steps { get => _steps; }
        
        /// <summary>
        /// Sentinel meaning no step has been selected yet. While it holds, Step returns None, and
        /// the insert helpers test for this exact value to select their first step.
        /// </summary>
        int _stepid = 99999999;
        public int StepID
        {
            get
            {
                return _stepid;
            }
            set
            {
                if (_stepid != value)
                {
                    // A value at or past the step count is not selected. FinalizeStep gets true
                    // when moving forward, and a false return keeps the current step.
                    if (value < _steps.Count)
                    {
                        if (FinalizeStep(_stepid < value))
                        {
                            _stepid = value;
                            // Back is available except on the first step and next except on the
                            // last; with 4 steps, moving to 3 disables next.
                            StepBackEnabled = _stepid != 0;
                            StepNextEnabled = _stepid != _steps.Count - 1;
                        }
                    }
                    RaiseAllPropertiesChanged();
                    RaisePropertyChanged(() => StepID);
                    RaisePropertyChanged(() => Step);

                    // PerformStep runs for the step now current, then OnStepChanged receives the
                    // step value as its first argument.
                    PerformStep();
                    if (OnStepChanged != null)
                    {
                        OnStepChanged(Step, null);
                    }
                }
            }
        }

        /// <summary>
        /// Async counterpart of the StepID setter, used by StepBackAsync, StepNextAsync and
        /// SetStepAsync. It awaits FinalizeStepAsync only for an in-range target. Only when that
        /// succeeds does it move, raise the notifications, await PerformStepAsync with the
        /// direction and raise OnStepChanged; otherwise nothing is raised.
        /// </summary>
        async Task SetStepId(int value)
        {
            if (_stepid != value)
            {
                // The direction is taken before _stepid changes: going from 2 to 3 gives true, and
                // from 3 to 2 gives false.
                bool isnext = _stepid < value;
                bool performstep = value < _steps.Count;
                if (performstep)
                {
                    performstep = await FinalizeStepAsync(isnext);
                }
                if (performstep)
                {
                    _stepid = value;
                    StepBackEnabled = _stepid != 0;
                    StepNextEnabled = _stepid != _steps.Count - 1;
                    await RaiseAllPropertiesChanged();
                    await RaisePropertyChanged(() => StepID);
                    await RaisePropertyChanged(() => Step);

                    await PerformStepAsync(isnext);
                    if (OnStepChanged != null)
                    {
                        OnStepChanged(Step, null);
                    }
                }
            }
        }

        public AssistantSteps Step
        {
            get
            {
                // Returns None when no step is selected yet or the current position has no entry,
                // for example after steps were removed.
                if (_steps.ContainsKey(_stepid))
                {
                    return _steps[_stepid];
                }
                return AssistantSteps.None;
            }
            set
            {
                // Entering FinishWithBack turns the FinishCompleted entry into FinishWithBack at
                // the same position and remembers the current position, so StepBack can return to
                // it.
                if (value == AssistantSteps.FinishWithBack)
                {
                    ReplaceStep(AssistantSteps.FinishCompleted, AssistantSteps.FinishWithBack);
                    _stepidfinishback = _stepid;
                }
                // Selection goes through the synchronous StepID setter, using the first position
                // that holds the value; a value not in the list is ignored.
                if (_steps.ContainsValue(value))
                {
                    int key = _steps.Where(d => d.Value == value).Select(d => d.Key).FirstOrDefault();
                    StepID = key;
                }
            }
        }

        public delegate void StepChangedEvent(object o, EventArgs e);
        /// <summary>
        /// Raised after a step change with the new step value as the first argument and null event
        /// args.
        /// </summary>
        public event StepChangedEvent OnStepChanged;

        public delegate void CloseEvent(object sender, EventArgs e);
        public event CloseEvent OnClose;


        /// <summary>
        /// The position that was current when FinishWithBack was entered; StepBack returns there
        /// from FinishWithBack.
        /// </summary>
        int _stepidfinishback = 0;

        bool _stepbackenabled = false;
        public bool StepBackEnabled
        {
            // Reads false while a communication job runs or waits, whatever the stored flag is.
            // Those two setters raise this property's change so bindings re-read it, and this
            // setter stores only the flag part.
            get { return _stepbackenabled && !_communicationobjectrunning && !_communicationiswaiting; }
            set
            {
                if (_stepbackenabled != value)
                {
                    _stepbackenabled = value;
                    RaisePropertyChanged(() => StepBackEnabled);
                }
            }
        }

        bool _stepnextenabled = false;
        public bool StepNextEnabled
        {
            // Same rule as StepBackEnabled: the stored flag combined with no running or waiting
            // communication.
            get { return _stepnextenabled && !_communicationobjectrunning && !_communicationiswaiting; }
            set
            {
                if (_stepnextenabled != value)
                {
                    _stepnextenabled = value;
                    RaisePropertyChanged(() => StepNextEnabled);
                }
            }
        }


        /// <summary>
        /// A linear scan in key order that returns the first position holding the step, or -1 when
        /// the step is not in the list.
        /// </summary>
        int StepIDOfStep(AssistantSteps step)
        {
            foreach (KeyValuePair<int, AssistantSteps> d in _steps)
            {
                if (step.Equals(d.Value))
                {
                    return d.Key;
                }
            }
            return -1;
        }
        
        /// <summary>
        /// Listeners are notified before Dispose runs.
        /// </summary>
        internal void Close()
        {
            // Raises OnClose only when a handler is attached.
            OnClose?.Invoke(this, null);
            Dispose();
        }

        public virtual void Dispose()
        {
        }

        
        public AssistantBaseObject(IMvxNavigationService navigationservice) : base()
        {
            _navigationservice = navigationservice;
            _steps = new SortedDictionary<int, AssistantSteps>();
        }

        /// <summary>
        /// InitializeSteps is virtual, and the base version only empties the list.
        /// </summary>
        public virtual void Start()
        {
            InitializeSteps();
        }

        public virtual void InitializeSteps()
        {
            _steps.Clear();
        }

        /// <summary>
        /// The default lets every move through; an override returning false blocks the step change.
        /// </summary>
        public virtual bool FinalizeStep(bool isnext)
        {
            return true;
        }

        /// <summary>
        /// StepConfirm asks this only when next is enabled; a false return keeps the current step.
        /// </summary>
        public virtual bool ConfirmStep(bool confirm)
        {
            return true;
        }

        /// <summary>
        /// The completed finish step disables both directions, while FinishWithBack disables only
        /// next, so back can still return to the remembered step.
        /// </summary>
        public virtual void PerformStep()
        {
            switch (Step)
            {
                case AssistantSteps.FinishCompleted:
                    StepNextEnabled = false;
                    StepBackEnabled = false;
                    break;
                case AssistantSteps.FinishWithBack:
                    StepNextEnabled = false;
                    break;
            }
        }


        /// <summary>
        /// From FinishWithBack, this restores FinishCompleted and returns to the position in
        /// _stepidfinishback. If that position holds a connection scan or Bluetooth step, it sets
        /// _stepid there without the setter and calls itself again. Since the step is no longer
        /// FinishWithBack, the second call moves one further back when back is enabled: a stored 3
        /// holding ConnectionScanDevices ends on 2.
        /// </summary>
        public virtual void StepBack()
        {
            if (Step == AssistantSteps.FinishWithBack)
            {
                ReplaceStep(AssistantSteps.FinishWithBack, AssistantSteps.FinishCompleted);

                AssistantSteps step = Steps[_stepidfinishback];
                if (step == AssistantSteps.ConnectionScanDevices
                    || step == AssistantSteps.ConnectionBluetoothOff
                    || step == AssistantSteps.ConnectionBluetoothScreenOff
                    || step == AssistantSteps.ConnectionScanDevicesNotFound)
                {
                    _stepid = _stepidfinishback;
                    StepBack();
                }
                else
                {
                    StepID = _stepidfinishback;
                }
            }
            else
            {
                // Tests the stored flag, not StepBackEnabled, so a running or waiting
                // communication does not block this move; StepNext, StepConfirm and the async
                // variants do the same.
                if (_stepbackenabled)
                {
                    StepID--;
                }
            }
        }

        public virtual void StepNext()
        {
            if (_stepnextenabled)
            {
                StepID++;
            }
        }

        public void StepConfirm(bool confirm)
        {
            // The short-circuit && calls ConfirmStep only when next is enabled.
            if (_stepnextenabled && ConfirmStep(confirm))
            {
                StepID++;
            }
        }
        
        /// <summary>
        /// By default, finalize always allows the move and perform does nothing beyond a 1 ms
        /// delay; overrides receive the direction of the move.
        /// </summary>
        public virtual async Task<bool> FinalizeStepAsync(bool isnext)
        {
            await Task.Delay(1);
            return true;
        }

        public virtual async Task PerformStepAsync(bool isnext)
        {
            await Task.Delay(1);
        }


        /// <summary>
        /// Moves one position back through SetStepId, guarded by the stored back flag.
        /// </summary>
        public virtual async Task StepBackAsync()
        {
            if (_stepbackenabled)
            {
                await SetStepId(_stepid - 1);
            }
        }

        public virtual async Task StepNextAsync()
        {
            if (_stepnextenabled)
            {
                await SetStepId(_stepid + 1);
            }
        }

        /// <summary>
        /// A step not in the list gives -1 and is ignored.
        /// </summary>
        public virtual async Task SetStepAsync(AssistantSteps step)
        {
            int stepid = StepIDOfStep(step);
            if (stepid > -1)
            {
                await SetStepId(stepid);
            }
        }


        /// <summary>
        /// Appends by inserting at the current count: a list of 3 gets the new step at key 3. When
        /// no step was selected yet, the added step is selected through StepID.
        /// </summary>
        public void AddStep(AssistantSteps step)
        {
            InsertStep(_steps.Count, step);
        }
        /// <summary>
        /// Inserts right after the current step.
        /// </summary>
        internal void InsertStep(AssistantSteps step)
        {
            InsertStep(_stepid, step);
        }
        /// <summary>
        /// Ignores a step already in the list. For an index inside the list, later keys shift up by
        /// one and the new step goes at index + 1, after the step at index: 0:A,1:B,2:C with index
        /// 1 and X gives 0:A,1:B,2:X,3:C. Otherwise the step is added at key index as given.
        /// </summary>
        internal void InsertStep(int index, AssistantSteps step)
        {
            if (!_steps.ContainsValue(step))
            {
                if (index < _steps.Count)
                {
                    // The copy is iterated while _steps is cleared and refilled; shifting keys in
                    // place would collide with existing keys.
                    SortedDictionary<int, AssistantSteps> insert = new SortedDictionary<int, AssistantSteps>(_steps);

                    _steps.Clear();
                    foreach (KeyValuePair<int, AssistantSteps> d in insert)
                    {
                        if (d.Key > index)
                        {
                            _steps.Add(d.Key + 1, d.Value);
                        }
                        else
                        {
                            _steps.Add(d.Key, d.Value);
                        }
                    }
                    _steps.Add(index + 1, step);
                }
                else
                {
                    _steps.Add(index, step);
                }

                // The first insertion selects the given index, and later ones only refresh
                // back/next because the count changed.
                if (_stepid == 99999999)
                {
                    StepID = index;
                }
                else
                {
                    StepBackEnabled = _stepid != 0;
                    StepNextEnabled = _stepid != _steps.Count - 1;
                }
            }
        }

        internal void InsertSteps(params AssistantSteps[] steps)
        {
            InsertSteps(_stepid, steps);
        }
        /// <summary>
        /// Existing copies of the given steps are removed first, which renumbers the list, so index
        /// refers to positions after that removal. Inside the list, later keys shift by the number
        /// of new steps and the new steps follow index in order: 0:A,1:B,2:C with index 0 and X,Y
        /// gives 0:A,1:X,2:Y,3:B,4:C.
        /// </summary>
        internal void InsertSteps(int index, params AssistantSteps[] steps)
        {
            RemoveSteps(steps);

            int selectid = index;
            if (index < _steps.Count)
            {
                SortedDictionary<int, AssistantSteps> insert = new SortedDictionary<int, AssistantSteps>(_steps);

                _steps.Clear();
                foreach (KeyValuePair<int, AssistantSteps> d in insert)
                {
                    if (d.Key > index)
                    {
                        _steps.Add(d.Key + steps.Length, d.Value);
                    }
                    else
                    {
                        _steps.Add(d.Key, d.Value);
                    }
                }
            }
            else
            {
                // Out of range: append after the last step, and select the first inserted step.
                index = _steps.Count - 1;
                selectid = _steps.Count;
            }

            // index is incremented before each add, so the first new step lands right after index,
            // or at the old count when appended.
            foreach (AssistantSteps step in steps)
            {
                index++;
                _steps.Add(index, step);
            }

            if (_stepid == 99999999)
            {
                // Selects the original index, or the first inserted step when appended.
                StepID = selectid;
            }
            else
            {
                StepBackEnabled = _stepid != 0;
                StepNextEnabled = _stepid != _steps.Count - 1;
            }
        }


        /// <summary>
        /// Rebuilds the list without the step and renumbers the remaining steps from 0, using the
        /// growing count as the next key. _stepid keeps its number, so it now names whatever step
        /// holds that position.
        /// </summary>
        internal void RemoveStep(AssistantSteps step)
        {
            if (_steps.ContainsValue(step))
            {
                SortedDictionary<int, AssistantSteps> remove = new SortedDictionary<int, AssistantSteps>(_steps);

                _steps.Clear();
                foreach (KeyValuePair<int, AssistantSteps> d in remove)
                {
                    if (d.Value != step)
                    {
                        _steps.Add(_steps.Count, d.Value);
                    }
                }
                StepBackEnabled = _stepid != 0;
                StepNextEnabled = _stepid != _steps.Count - 1;
            }
        }
        /// <summary>
        /// Applies the same renumbering for several steps, but unlike RemoveStep it rebuilds the
        /// list and refreshes the flags even when none of the steps is present.
        /// </summary>
        public void RemoveSteps(params AssistantSteps[] steps)
        {
            SortedDictionary<int, AssistantSteps> remove = new SortedDictionary<int, AssistantSteps>(_steps);

            _steps.Clear();
            foreach (KeyValuePair<int, AssistantSteps> d in remove)
            {
                if (!steps.Contains(d.Value))
                {
                    _steps.Add(_steps.Count, d.Value);
                }
            }
            StepBackEnabled = _stepid != 0;
            StepNextEnabled = _stepid != _steps.Count - 1;
        }

        /// <summary>
        /// Keeps only the steps up to and including the current one: with 5 steps and the current
        /// step at 2, three remain and next becomes disabled.
        /// </summary>
        internal void RemoveStepsNext()
        {
            SortedDictionary<int, AssistantSteps> remove = new SortedDictionary<int, AssistantSteps>(_steps);

            _steps.Clear();
            foreach (KeyValuePair<int, AssistantSteps> d in remove)
            {
                if (d.Key <= _stepid)
                {
                    _steps.Add(_steps.Count, d.Value);
                }
            }
            StepBackEnabled = _stepid != 0;
            StepNextEnabled = _stepid != _steps.Count - 1;
        }


        /// <summary>
        /// Swaps the value at the first position holding oldstep and keeps its key, so the order
        /// and the current position are unchanged.
        /// </summary>
        internal void ReplaceStep(AssistantSteps oldstep, AssistantSteps newstep)
        {
            if (_steps.ContainsValue(oldstep))
            {
                int key = _steps.Where(x => x.Value == oldstep).FirstOrDefault().Key;
                _steps.Remove(key);
                _steps.Add(key, newstep);
            }

            // This is recorded whether or not FinishCompleted was present, and it makes the
            // current position the return point for StepBack from FinishWithBack.
            if (oldstep == AssistantSteps.FinishCompleted && newstep == AssistantSteps.FinishWithBack)
            {
                _stepidfinishback = _stepid;
            }
        }


        CommunicationBaseObject _communicationobject;
        public CommunicationBaseObject CommunicationObject
        {
            get { return _communicationobject; }
            set
            {
                _communicationobject = value;
                RaisePropertyChanged(() => CommunicationObject);
            }
        }

        /// <summary>
        /// Set to true by StartJob; while it is set, StepBackEnabled and StepNextEnabled read
        /// false, so their change notifications are raised too.
        /// </summary>
        bool _communicationobjectrunning = false;
        public bool CommunicationObjectRunning
        {
            get { return _communicationobjectrunning; }
            set
            {
                if (_communicationobjectrunning != value)
                {
                    _communicationobjectrunning = value;
                    RaisePropertyChanged(() => CommunicationObjectRunning);

                    RaisePropertyChanged(() => StepBackEnabled);
                    RaisePropertyChanged(() => StepNextEnabled);
                }
            }
        }
        /// <summary>
        /// Requires CommunicationObject to be set. It marks the job as running, which blocks the
        /// exposed back/next flags, subscribes HandleCloseJob to the object's OnClose, and resets
        /// Job and SpecialParam to None and Command to empty.
        /// </summary>
        internal void StartJob()
        {
            CommunicationObjectRunning = true;
            CommunicationObject.OnClose += HandleCloseJob;
            CommunicationObject.Job = Helpers.Constants.CommunicationJobs.None;
            CommunicationObject.SpecialParam = Helpers.Constants.CommunicationSpecialParam.None;
            CommunicationObject.Command = "";
        }
        /// <summary>
        /// Does nothing here; overrides react when the communication object closes.
        /// </summary>
        internal virtual void HandleCloseJob(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A second blocker for the exposed back/next flags, independent of
        /// CommunicationObjectRunning.
        /// </summary>
        bool _communicationiswaiting = false;
        public bool CommunicationIsWaiting
        {
            get { return _communicationiswaiting; }
            set
            {
                if (_communicationiswaiting != value)
                {
                    _communicationiswaiting = value;
                    RaisePropertyChanged(() => CommunicationIsWaiting);

                    RaisePropertyChanged(() => StepBackEnabled);
                    RaisePropertyChanged(() => StepNextEnabled);

                }
            }
        }

        /// <summary>
        /// Returns false when it handled the cancel itself, either by cancelling a running
        /// communication job or by moving to the Disconnect step through the Step setter. The move
        /// happens only when connected and a Disconnect step exists that is not current. True means
        /// neither applied.
        /// </summary>
        public virtual bool ManualCancel()
        {
            if (_communicationobjectrunning && _communicationobject != null)
            {
                _communicationobject.ManualCancel();
                return false;
            }
            if (Commander.Core.Connection.ConnectionObject.Instance.IsConnected
                && _steps.ContainsValue(AssistantSteps.Disconnect)
                && Step != AssistantSteps.Disconnect)
            {
                Step = AssistantSteps.Disconnect;
                return false;
            }

            return true;
        }
    }
}
