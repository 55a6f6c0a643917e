namespace Commander.Core.Database.Models.Items.Profiler {
    using MvvmCross.ViewModels;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// Ordered list of the passages (crossings) of a measurement or of a profile, with the current
    /// selection. Every passage holds the same section positions: section operations of the list
    /// act on all passages.
    /// </summary>
    public class ProfilerPassagesListObject : MvxNotifyPropertyChanged {

        #region Fields

        private readonly ObservableCollection<ProfilerPassageObject> _passageitems;

        private readonly ProfilerMeasurementObject _measurement;

        private readonly ProfilerProfileObject _profile;

        /// <summary>
        /// -1 means nothing is selected; the SelectedIndex setter keeps the value either -1 or a
        /// valid index.
        /// </summary>
        private int _selectedindex = -1;

        #endregion Fields

        #region Properties

        public ObservableCollection<ProfilerPassageObject> PassageItems {
            get {
                return _passageitems;
            }
        }

        public int Count {
            get {
                return _passageitems.Count;
            }
        }

        /// <summary>
        /// Number of passages that take part in the calculation.
        /// </summary>
        public int ActiveCount {
            get {
                return _passageitems.Count(item => item.Active);
            }
        }

        /// <summary>
        /// Number of sections; taken from the first passage, since all passages hold the same
        /// sections.
        /// </summary>
        public int SectionsCount {
            get {
                if (_passageitems.Count > 0) {
                    return _passageitems[0].SectionsList.SectionItems.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// True when at least one passage has an active section, i.e. a section with a position.
        /// </summary>
        public bool SectionsValid {
            get {
                return _passageitems.Any(passage => passage.SectionsList.SectionItems.Any(section => section.Active));
            }
        }

        public int SelectedIndex {
            get {
                return _selectedindex;
            }
            set {
                // Any index outside 0..Count-1 becomes -1.
                if (_selectedindex != value) {
                    if (value > -1 && value < _passageitems.Count) {
                        _selectedindex = value;
                    } else {
                        _selectedindex = -1;
                    }
                    RaisePropertyChanged(() => SelectedIndex);
                    RaisePropertyChanged(() => SelectedItem);

                    // Another passage shows other velocities and water levels: the plots of the
                    // owner are rebuilt.
                    if (_measurement != null) {
                        _measurement.UpdatePlots(true);
                    } else if (_profile != null) {
                        _profile.UpdatePlots(true);
                    }
                }
            }
        }

        public ProfilerPassageObject SelectedItem {
            get {
                if (_selectedindex > -1 && _selectedindex < _passageitems.Count) {
                    return _passageitems[_selectedindex];
                }
                return null;
            }
            set {
                // A passage that is not in the list is ignored and leaves the selection unchanged.
                if (value != null && _passageitems.Contains(value)) {
                    SelectedIndex = _passageitems.IndexOf(value);
                }
            }
        }

        #endregion Properties

        #region Constructors

        //Measurement
        public ProfilerPassagesListObject(ProfilerMeasurementObject measurement) {
            _measurement = measurement;
            _profile = null;
            _passageitems = new ObservableCollection<ProfilerPassageObject>();
        }

        //Profile
        public ProfilerPassagesListObject(ProfilerProfileObject profile) {
            _measurement = null;
            _profile = profile;
            _passageitems = new ObservableCollection<ProfilerPassageObject>();
        }

        #endregion Constructors

        #region Methoden

        public void Clear() {
            _passageitems.Clear();
            _selectedindex = -1;
            RaisePropertyChanged(() => SelectedItem);
        }

        /// <summary>
        /// Appends a new passage of the measurement and selects it. The new passage gets the
        /// section positions of the first passage, so all passages keep the same sections.
        /// </summary>
        public int AddItem(ProfilerMeasurementObject measurement) {
            ProfilerPassageObject passage = new ProfilerPassageObject(measurement);
            if (_passageitems.Count > 0) {
                foreach (ProfilerSectionObject reference in _passageitems[0].SectionsList.SectionItems) {
                    ProfilerSectionObject section = new ProfilerSectionObject(measurement);
                    section.YPos = reference.YPos;
                    passage.AddSectionItem(section);
                }
            }
            return AddItem(passage);
        }

        /// <summary>
        /// Appends a new passage of the profile and selects it, with the section positions of the
        /// first passage.
        /// </summary>
        public int AddItem(ProfilerProfileObject profile) {
            ProfilerPassageObject passage = new ProfilerPassageObject(profile);
            if (_passageitems.Count > 0) {
                foreach (ProfilerSectionObject reference in _passageitems[0].SectionsList.SectionItems) {
                    ProfilerSectionObject section = new ProfilerSectionObject(profile);
                    section.YPos = reference.YPos;
                    passage.AddSectionItem(section);
                }
            }
            return AddItem(passage);
        }

        private int AddItem(ProfilerPassageObject passage) {
            _passageitems.Add(passage);
            SelectedIndex = _passageitems.Count - 1;
            RaisePropertyChanged(() => ActiveCount);
            return _passageitems.Count;
        }

        /// <summary>
        /// Replaces the passages by copies of the reference's passages, owned by the measurement.
        /// </summary>
        public void CopyFrom(ProfilerPassagesListObject reference, ProfilerMeasurementObject measurement) {
            if (reference != null) {
                Clear();
                foreach (ProfilerPassageObject item in reference.PassageItems) {
                    ProfilerPassageObject passage = new ProfilerPassageObject(measurement);
                    passage.CopyFrom(item);
                    _passageitems.Add(passage);
                }
                SelectedIndex = reference.SelectedIndex;
            }
        }

        /// <summary>
        /// Replaces the passages by copies of the reference's passages, owned by the profile.
        /// </summary>
        public void CopyFrom(ProfilerPassagesListObject reference, ProfilerProfileObject profile) {
            if (reference != null) {
                Clear();
                foreach (ProfilerPassageObject item in reference.PassageItems) {
                    ProfilerPassageObject passage = new ProfilerPassageObject(profile);
                    passage.CopyFrom(item);
                    _passageitems.Add(passage);
                }
                SelectedIndex = reference.SelectedIndex;
            }
        }

        /// <summary>
        /// Appends a section to every passage; see ProfilerPassageObject.AddSectionItem for its
        /// position.
        /// </summary>
        public int AddSectionItem(ProfilerMeasurementObject measurement) {
            foreach (ProfilerPassageObject passage in _passageitems) {
                passage.AddSectionItem(measurement);
            }
            return SectionsCount;
        }

        public int AddSectionItem(ProfilerProfileObject profile) {
            foreach (ProfilerPassageObject passage in _passageitems) {
                passage.AddSectionItem(profile);
            }
            return SectionsCount;
        }

        /// <summary>
        /// Inserts a section before the selected section of the selected passage, into every
        /// passage. It is placed half-way to the previous section; before the first section it
        /// continues the spacing of the first two sections.
        /// </summary>
        public int InsertSectionItem(ProfilerMeasurementObject measurement) {
            double ypos = InsertSectionPosition();
            if (!double.IsNaN(ypos)) {
                foreach (ProfilerPassageObject passage in _passageitems) {
                    ProfilerSectionObject section = new ProfilerSectionObject(measurement);
                    section.YPos = ypos;
                    passage.InsertSectionItem(section);
                }
            }
            return SectionsCount;
        }

        public int InsertSectionItem(ProfilerProfileObject profile) {
            double ypos = InsertSectionPosition();
            if (!double.IsNaN(ypos)) {
                foreach (ProfilerPassageObject passage in _passageitems) {
                    ProfilerSectionObject section = new ProfilerSectionObject(profile);
                    section.YPos = ypos;
                    passage.InsertSectionItem(section);
                }
            }
            return SectionsCount;
        }

        private double InsertSectionPosition() {
            if (SelectedItem != null && SelectedItem.SectionsList.SelectedItem != null) {
                ObservableCollection<ProfilerSectionObject> sections = SelectedItem.SectionsList.SectionItems;
                int index = SelectedItem.SectionsList.SelectedIndex;
                if (index > 0) {
                    return (sections[index - 1].YPos + sections[index].YPos) / 2.0;
                }
                if (sections.Count > 1) {
                    return sections[0].YPos - (sections[1].YPos - sections[0].YPos);
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Inserts count sections at start, start + step, ... into every passage, keeping the
        /// sections ordered by position; positions already present are skipped.
        /// </summary>
        public int InsertSectionItems(double start, double step, int count) {
            for (int i = 0; i < count; i++) {
                double ypos = start + i * step;
                foreach (ProfilerPassageObject passage in _passageitems) {
                    ProfilerSectionObject section = passage.Measurement != null ? new ProfilerSectionObject(passage.Measurement) : new ProfilerSectionObject(_profile);
                    section.YPos = ypos;
                    passage.InsertSectionItem(section);
                }
            }
            return SectionsCount;
        }

        /// <summary>
        /// Removes the selected section of the selected passage from every passage.
        /// </summary>
        public int RemoveSectionItem() {
            if (SelectedItem != null && SelectedItem.SectionsList.SelectedItem != null) {
                int index = SelectedItem.SectionsList.SelectedIndex;
                foreach (ProfilerPassageObject passage in _passageitems) {
                    if (index < passage.SectionsList.SectionItems.Count) {
                        passage.RemoveSectionItem(index);
                    }
                }
            }
            return SectionsCount;
        }

        public int RemoveAllSectionItems() {
            foreach (ProfilerPassageObject passage in _passageitems) {
                passage.RemoveAllSectionItems();
            }
            return SectionsCount;
        }

        public void UpdateValues() {
            RaiseAllPropertiesChanged();
            foreach (ProfilerPassageObject passage in _passageitems) {
                passage.UpdateValues();
            }
        }

        #endregion Methoden
    }
}
