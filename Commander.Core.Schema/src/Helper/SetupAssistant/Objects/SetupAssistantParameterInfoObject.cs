/*
 * Carries one parameter entry shown by the setup assistant: an active flag, a label, a value and
 * an index key. Each property setter compares against its backing field and raises a
 * property-changed notification only when the value actually differs, so bindings refresh once per
 * real change.
 */
using MvvmCross.ViewModels;

namespace Commander.Core.Schema.Helper.SetupAssistant.Objects
{
    /// <summary>
    /// <see cref="SetupAssistantParameterInfoObject"/> object class definition
    /// </summary>
    public class SetupAssistantParameterInfoObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields are public; assigning them directly changes the value without any
        /// notification, so bound views keep showing the old value.
        /// </summary>
        public bool _active =  false;
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                if (_active != value)
                {
                    _active = value;
                    RaisePropertyChanged(() => Active);
                }
            }
        }

        public string _label = "";
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                if (_label != value)
                {
                    _label = value;
                    RaisePropertyChanged(() => Label);
                }
            }
        }

        public string _value= "";
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    RaisePropertyChanged(() => Value);
                }
            }
        }

        /// <summary>
        /// Index starts as the NOT_SET marker, while Label and Value start empty.
        /// </summary>
        public string _index = "NOT_SET";
        public string Index
        {
            get
            {
                return _index;
            }
            set
            {
                if (_index != value)
                {
                    _index = value;
                    RaisePropertyChanged(() => Index);
                }
            }
        }
    }
}
