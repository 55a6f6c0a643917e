/*
 * Holds one setup-assistant command row: a label, unit, index and sort position, plus test, adjust
 * and reset flags, with an indexer that resolves text keys through the shared language manager.
 */
using MvvmCross.ViewModels;

using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;

using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Schema.Helper.SetupAssistant.Objects
{
    /// <summary>
    /// <see cref="SetupAssistantCommandObject"/> object class definition
    /// </summary>
    public class SetupAssistantCommandObject : MvxNotifyPropertyChanged
    {
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        public string Label { get; set; }
        public string Unit { get; set; }
        public int Index { get; set; }
        public byte SortIndex { get; set; }

        /// <summary>
        /// Looks up the given key in the LanguageMng singleton, so bindings can fetch translated
        /// text through this object.
        /// </summary>
        public string this[string index]
        {
            get { return LngMng.GetString(index); }
        }

        public string TestIndex { get; set; } = "NOT_SET";
        public bool TestActive { get; set; } = false;

        public string AdjustIndex { get; set; } = "NOT_SET";
        public bool AdjustActive { get; set; } = false;

        private bool _resetactive = false;
        public bool ResetActive
        {
            get
            {
                return _resetactive;
            }
            set
            {
                _resetactive = value;
                // Turning reset on also turns adjust on; turning reset off leaves AdjustActive as
                // it was.
                if (_resetactive)
                {
                    AdjustActive = true;
                }
            }
        }

        public ConfigObject Config
        {
            get { return ConfigObject.Instance; }
        }
    }
}
