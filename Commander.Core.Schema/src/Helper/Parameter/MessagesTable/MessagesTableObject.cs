/*
 * Holds one editable row of a messages table (message kind, recipient, subject, content, a switch
 * bit word and a hold value) and raises MvvmCross property-change notifications. The schema's
 * MessagesTableList supplies the limits: string setters truncate to its maximum lengths and Hold
 * is clamped to its minimum and maximum. Every effective change sets Modified, which merges its
 * own flag with the switch array's flag and fires OnModifiedChanged. CopyParameterToEditor fills
 * an editor copy and then clears Modified, and CopyParameterFromEditor writes back only when the
 * editor copy reports a change.
 */
using System;
using System.Collections.Generic;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;
using Commander.Core.Schema.Converters.Parameter.MessagesTable;
using Commander.Core.Schema.Helper.Parameter.MessagesTable;
using Commander.Core.Schema.Helper.Parameter.MessagesTable.Constants;
using Commander.Core.Schema.Models;
using MvvmCross.ViewModels;

namespace Commander.Core.Schema.Helper.Parameter.MessagesTable
{
    public class MessagesTableObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Starts at int.MinValue; the Index setter stores and notifies on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        private int _index = int.MinValue;
        private bool _modified;
        private MessagesTableParameterMessages _message;

        private string _recipient = "";
        private string _subject = "";
        private string _content = "";
        private BoolIndexArray _switcharray;
        private int _hold;
        private SchemaObject _schema;
        /// <summary>
        /// Hold bounds and SubjectActive are read from this separately set list, while length
        /// limits and defaults are read through _schema, so replacing Schema alone leaves these on
        /// the old list.
        /// </summary>
        private MessagesTableListObject _messagestablelist;

        private readonly LanguageMng LngMng = LanguageMng.Instance;

        public int Index
        {
            get => _index;
            set
            {
                _index = value;
				RaisePropertyChanged(() => Index);
            }
        }

        /// <summary>
        /// True when either the local flag or the switch array's own flag is set.
        /// </summary>
        public bool Modified
        {
            get
            {
                if (_switcharray.Modified)
                {
                    return true;
                }

                return _modified;
            }
            set
            {
                // Clearing also resets the array flag, so both read false afterwards; if only the
                // array flag was set, this clears it without raising any notification.
                if (!value)
                {
                    _switcharray.Modified = false;
                }
                // Notification happens only when the local flag actually flips, and
                // CallModifiedChanged then fires the event only for true, so clearing never raises
                // it.
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    CallModifiedChanged();
                }
            }
        }

        public bool Active
        {
            // Any message other than Off counts as active; the Message setter raises Active too
            // because it is derived.
            get => _message != MessagesTableParameterMessages.Off;
        }

        public MessagesTableParameterMessages Message
        {
            get => _message;
            set
            {
                if (_message != value)
                {
                    _message = value;
                    Modified = true;
                    RaisePropertyChanged(() => Message);
                    RaisePropertyChanged(() => Active);
                }
            }
        }

        public string Recipient
        {
            get => _recipient;
            set
            {
                // Truncation happens before the comparison: with a limit of 10, a 15-character
                // value is stored as its first 10 characters, and no change is reported if those
                // equal the current value. A null value throws on Length.
                if (value.Length > MaxLengthRecipient)
                {
                    value = value.Substring(0, MaxLengthRecipient);
                }
                if (_recipient != value)
                {
                    _recipient =  value;
                    Modified = true;
                    RaisePropertyChanged(() => Recipient);
                }
            }
        }

        public int MaxLengthRecipient
        {
            get => _schema.Parameter.MessagesTableList.MaxLengthRecipient;
        }

        public string Subject
        {
            get => _subject;
            set
            {
                if (value.Length > MaxLengthSubject)
                {
                    value = value.Substring(0, MaxLengthSubject);
                }
                if (_subject != value)
                {
                    _subject = value;
                    Modified = true;
                    RaisePropertyChanged(() => Subject);
                }
            }
        }

        public int MaxLengthSubject
        {
            get => _schema.Parameter.MessagesTableList.MaxLengthSubject;
        }

        public string Content
        {
            get => _content;
            set
            {
                if (value.Length > MaxLengthContent)
                {
                    value = value.Substring(0, MaxLengthContent);
                }
                if (_content != value)
                {
                    _content = value;
                    Modified = true;
                    RaisePropertyChanged(() => Content);
                }
            }
        }

        public int MaxLengthContent
        {
            get => _schema.Parameter.MessagesTableList.MaxLengthContent;
        }

        public uint Switch
        {
            get => _switcharray.Value;
            set
            {
                // When the word differs, the array is rebuilt from it with ModifiedCallback passed
                // in, so edits to individual bits still report back through that callback.
                if (value != ValueHelper.BoolIndexArrayToUInt(_switcharray))
                {
                    _switcharray = value.UIntToBoolIndexArray(ModifiedCallback);
                    Modified = true;
                    RaisePropertyChanged(() => Switch);
                    RaisePropertyChanged(() => SwitchArray);
                }
            }
        }

        public BoolIndexArray SwitchArray
        {
            get => _switcharray;
        }

        public int Hold
        {
            get => _hold;
            set
            {
                // Clamping happens before the change check: with MinimumHold 0 and MaximumHold 60,
                // setting 75 stores 60 and setting -5 stores 0.
                if (value < _messagestablelist.MinimumHold)
                {
                    value = _messagestablelist.MinimumHold;
                }
                else if (value > _messagestablelist.MaximumHold)
                {
                    value = _messagestablelist.MaximumHold;
                }

                if (_hold != value)
                {
                    _hold = value;
                    Modified = true;
                    RaisePropertyChanged(() => Hold);
                }
            }
        }

        public SchemaObject Schema
        {
            get => _schema;
            set
            {
                _schema =  value;
            }
        }

        public MessagesTableListObject MessagesTableList
        {
            set => _messagestablelist =  value;
        }

        public delegate void MessagesTableModifiedChangedEvent(object sender, EventArgs e);
        public event MessagesTableModifiedChangedEvent OnModifiedChanged;
        public void CallModifiedChanged()
        {
            // Modified is read again here, so the event fires only while the merged flag (local or
            // switch array) is true.
            if (OnModifiedChanged != null && Modified == true)
            {
                OnModifiedChanged(this, new EventArgs());
            }
        }

        public Dictionary<MessagesTableParameterMessages, string> MessageComboItems
        {
            get => _schema.Parameter.MessagesTableList.MessageComboItems;
        }

        public KeyValuePair<MessagesTableParameterMessages, string> SelectedMessage
        {
            // Returns the combo entry whose key equals the current message. If the schema's list
            // lacks that key, it builds a pair labelled by the value converter, which receives the
            // schema as its parameter.
            get
            {
                foreach (KeyValuePair<MessagesTableParameterMessages, string> o in MessageComboItems)
                {
                    if (o.Key == _message)
                    {
                        return o;
                    }
                }
                MessagesTableParameterMessageValueConverter Conv = new MessagesTableParameterMessageValueConverter();
                return new KeyValuePair<MessagesTableParameterMessages, string>(_message, (string)Conv.Convert(_message, null, _schema, null));
            }
            // Setting this forwards only the key to Message, so the display text of the pair is
            // ignored.
            set => Message = value.Key;
        }

        /// <summary>
        /// Indexer returns LanguageMng's string for the given resource key.
        /// </summary>
        public string this[string index] =>  LngMng.GetString(index);

        public ConfigObject Config
        {
            get => ConfigObject.Instance;
        }

        /// <summary>
        /// The schema must be non-null, because schema.Parameter is read here even though Default
        /// checks for null.
        /// </summary>
        public MessagesTableObject(SchemaObject schema)
        {
            _schema =  schema;
            _messagestablelist =  schema.Parameter.MessagesTableList;
            // The list and the switch array have to exist before Default runs: Default reads
            // SubjectActive, Hold clamps against the list, and Switch compares against the current
            // array.
            _switcharray =  ((UInt32)0).UIntToBoolIndexArray(ModifiedCallback);
            // Default goes through the setters, so any default that differs from the initial field
            // values sets Modified, and a new object can report Modified until it is cleared.
            Default();
        }

        public void Default()
        {
            if (_schema != null)
            {
                Message = _schema.Parameter.MessagesTableList.DefaultMessage;
                Recipient = _schema.Parameter.MessagesTableList.DefaultRecipient;
                // Subject is applied only when subjects are active; otherwise it keeps its
                // previous value, which is initially empty.
                if (_messagestablelist.SubjectActive)
                {
                    Subject = _schema.Parameter.MessagesTableList.DefaultSubject;
                }
                Content = _schema.Parameter.MessagesTableList.DefaultContent;
                Switch = _schema.Parameter.MessagesTableList.DefaultSwitch;
                Hold = _schema.Parameter.MessagesTableList.DefaultHold;
            }
        }
        /// <summary>
        /// The setters mark the copy as modified, so Modified is cleared afterwards to let the
        /// editor copy start out unmodified.
        /// </summary>
        public void CopyParameterToEditor(MessagesTableObject item)
        {
            CopyParameter(item);
            Modified = false;
        }
        public void CopyParameterFromEditor(MessagesTableObject item)
        {
            // Write-back happens only when the editor item reports Modified, and that flag also
            // counts switch-bit edits.
            if (item.Modified)
            {
                CopyParameter(item);
            }
        }
        private void CopyParameter(MessagesTableObject item)
        {
            // A null item is ignored. Values pass through this object's setters, so they are
            // truncated and clamped to this object's own limits.
            if (item != null)
            {
                Message = item.Message;
                Recipient = item.Recipient;
                if (_messagestablelist.SubjectActive)
                {
                    Subject = item.Subject;
                }
                Content = item.Content;
                Switch = item.Switch;
                Hold = item.Hold;
            }
        }

        /// <summary>
        /// Called by the switch array. It always re-announces Modified because the array flag feeds
        /// its getter. On a real change it also announces Switch and sets Modified, which fires
        /// OnModifiedChanged when the local flag first turns true.
        /// </summary>
        private void ModifiedCallback(bool modified, bool changed)
        {
            RaisePropertyChanged(() => Modified);
            if (changed)
            {
                RaisePropertyChanged(() => Switch);
                Modified = true;
            }
        }
    }
}
