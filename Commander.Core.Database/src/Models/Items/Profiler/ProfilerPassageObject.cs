/*
 * Models one measured passage across a cross-section, attached either to a profiler measurement or
 * to a profile. It holds the start and end water positions, the start and end times, the velocity
 * count and the traverse direction. Area, discharge and the other results are read live from the
 * owned sections list, which stays sorted by YPos through the add, insert and remove helpers.
 * Changing an input pushes a recalculation to the owning measurement or profile and then raises
 * OnPassageChanging. UpdateDischargeCalculations derives the left and right wetted bounds that
 * Left and Right expose.
 */
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Commander.Core.Database.Models.Items.Profiler
{
    /// <summary>
    /// Klasse f?r die Passage eines Messung
    /// </summary>
    public class ProfilerPassageObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Raised after ZPosStart, ZPosEnd, DateTimeStart, DateTimeEnd, VelocityCount or Direction
        /// actually changes. Active does not raise it, and neither do Clear or CopyFrom, because
        /// they write the fields directly.
        /// </summary>
        public delegate void PassageChangingEvent(object sender, EventArgs e);
        public event PassageChangingEvent OnPassageChanging;

        #region private Properties
        #region Berechungen
        /// <summary>
        /// Berechnung durchf?hren einbeziehen
        /// </summary>
        private bool _active = true;

        /// <summary>
        /// Wasserstretungsposition (Anfang) [m]
        /// </summary>
        private double _zposstart = double.NaN;

        /// <summary>
        /// Wasserstretungsposition (Ende) [m]
        /// </summary>
        private double _zposend = double.NaN;

        /// <summary>
        /// Beginn
        /// </summary>
        private DateTime _datetimestart = ValueConstants.DEFAULT_DATETIME;

        /// <summary>
        /// Ende
        /// </summary>
        private DateTime _datetimeend = ValueConstants.DEFAULT_DATETIME;

        /// <summary>
        /// Geschwindigkeitenanzahl
        /// </summary>
        private int _velocitycount = Base.Model.Config.ConfigConstants.CONFIG_DEF_PROFILER_VELOCITYCOUNT;

        /// <summary>
        /// Steuerung Rechts/Links
        /// </summary>
        private Base.Helpers.Profiler.ProfilerPassageDirections _direction = Base.Helpers.Profiler.ProfilerPassageDirections.LeftToRight;

        /// <summary>
        /// Profile f?r die Berechnung (Anfang) [m]
        /// </summary>
        private double _left = double.NaN;

        /// <summary>
        /// Profile f?r die Berechnung (Ende) [m]
        /// </summary>
        private double _right = double.NaN;
        #endregion

        /// <summary>
        /// Not readonly because CopyFrom swaps in a freshly built list. Every derived value reads
        /// through this reference, so after a swap they reflect the copied sections.
        /// </summary>
        private ProfilerSectionsListObject _sectionslist;
        /// <summary>
        /// Exactly one constructor runs. The measurement constructor sets both this and _profile
        /// (taken from the measurement), while the profile constructor leaves this null. Most
        /// members therefore test the measurement first and use the profile only as a fallback.
        /// </summary>
        private readonly ProfilerMeasurementObject _measurement;
        private readonly ProfilerProfileObject _profile;

        /// <summary>
        /// Shared language manager instance, used for Label and the string indexer.
        /// </summary>
        private readonly Lng.LanguageMng LngMng = Lng.LanguageMng.Instance;
        #endregion

        #region public Properties
        /// <summary>
        /// Index des Eintrages (0-based)
        /// </summary>
        public int Index
        {
            // Position of this passage in its owner's passage list, or -1 when it is not contained
            // there. When a measurement is present only its list is searched, even though _profile
            // is also set in that case.
            get
            {
                if (_measurement != null)
                {
                    if (_measurement.PassagesList.PassageItems.Contains(this))
                    {
                        return _measurement.PassagesList.PassageItems.IndexOf(this);
                    }
                }
                else if (_profile != null && _profile.PassagesList.PassageItems.Contains(this))
                {
                    return _profile.PassagesList.PassageItems.IndexOf(this);
                }
                return -1;
            }
        }

        /// <summary>
        /// Beschriftung
        /// </summary>
        public string Label
        {
            get
            {
                // With more than one passage the label gets a 1-based number. For example, three
                // passages and Index 1 give the localized "ProfilerPassage" text followed by " 2".
                // With one passage, or with no owner, only the plain text is returned.
                if (_measurement != null)
                {
                    if (_measurement.PassagesList.PassageItems.Count > 1)
                    {
                        return string.Format("{0} {1}", LngMng.GetString("ProfilerPassage"), Index + 1);
                    }
                }
                else if (_profile != null && _profile.PassagesList.PassageItems.Count > 1)
                {
                    return string.Format("{0} {1}", LngMng.GetString("ProfilerPassage"), Index + 1);
                }

                return LngMng.GetString("ProfilerPassage");
            }
        }

        #region Berechungen
        /// <summary>
        /// Berechnung durchf?hren einbeziehen
        /// </summary>
        public bool Active
        {
            // Turning a passage on or off marks the owner Modified, recalculates it with a null
            // argument and, for a measurement, refreshes ActiveCount on the passages list so
            // counters update. Nothing happens when the value is unchanged.
            get => _active;
            set
            {
                if (_active != value)
                {
                    _active = value;

                    if (_measurement != null)
                    {
                        _measurement.Modified = true;
                        _measurement.UpdateCalculations(null);
                        _measurement.PassagesList.RaisePropertyChanged(() => _measurement.PassagesList.ActiveCount);
                    }
                    else if (_profile != null)
                    {
                        _profile.Modified = true;
                        _profile.UpdateCalculations(null);
                    }

                    RaisePropertyChanged(() => Active);
                }
            }
        }

        /// <summary>
        /// Wasserspiegelposition (Anfang)
        /// </summary>
        public double ZPosStart
        {
            get => _zposstart;
            // Clamps the new value into the range spanned by the profile's discharge items before
            // comparing. The first sorted item, converted with ProfileHeightConvert, is the upper
            // bound and the last one is the lower bound. For example, bounds of 10 and 2 turn an
            // input of 12 into 10 and an input of 1 into 2. The clamp applies only when the owner
            // is a profile with discharge items.
            set
            {
                // Discharge
                if (_profile != null && _profile.Profile.DischargeList.DischargeItems.Count > 0)
                {
                    var max = Commander.Core.Profile.Helper.Converter.ProfileConverterHelper.ProfileHeightConvert(_profile.Profile, _profile.Profile.DischargeList.SortedDischargeItems.First().ZPos);
                    if (value > max) { value = max; }

                    var min = Commander.Core.Profile.Helper.Converter.ProfileConverterHelper.ProfileHeightConvert(_profile.Profile, _profile.Profile.DischargeList.SortedDischargeItems.Last().ZPos);
                    if (value < min) { value = min; }
                }

                // The comparison runs after clamping, so an out-of-range input that clamps to the
                // current value triggers no recalculation. This setter raises no property change
                // of its own; it relies on the owner's recalculation and on OnPassageChanging.
                if (_zposstart != value)
                {
                    _zposstart = value;

                    if (_measurement != null)
                    {
                        _measurement.UpdateCalculations(true);
                    }
                    else if (_profile != null)
                    {
                        _profile.UpdateCalculations(true);
                    }

                    OnPassageChanging?.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Wasserstand (Anfangt)
        /// </summary>
        public double WaterLevelStart
        {
            // View of the same stored position as a water level. The getter converts _zposstart
            // back with ProfileHeightConvertBack. The setter converts forward and goes through
            // ZPosStart, so clamping, recalculation and the event still apply. Profile may be null
            // when there is no owner; what the converter does then is not shown here.
            get => Commander.Core.Profile.Helper.Converter.ProfileConverterHelper.ProfileHeightConvertBack(Profile, _zposstart);
            set => ZPosStart = Commander.Core.Profile.Helper.Converter.ProfileConverterHelper.ProfileHeightConvert(Profile, value);
        }

        /// <summary>
        /// Wasserspiegelposition (Ende)
        /// </summary>
        public double ZPosEnd
        {
            get => _zposend;
            // Mirrors ZPosStart: the same discharge-based clamp, the same change check and the
            // same recalculation path for the end position.
            set
            {
                // Discharge
                if (_profile != null && _profile.Profile.DischargeList.DischargeItems.Count > 0)
                {
                    var max = Commander.Core.Profile.Helper.Converter.ProfileConverterHelper.ProfileHeightConvert(_profile.Profile, _profile.Profile.DischargeList.SortedDischargeItems.First().ZPos);
                    if (value > max) { value = max; }

                    var min = Commander.Core.Profile.Helper.Converter.ProfileConverterHelper.ProfileHeightConvert(_profile.Profile, _profile.Profile.DischargeList.SortedDischargeItems.Last().ZPos);
                    if (value < min) { value = min; }
                }

                if (_zposend != value)
                {
                    _zposend = value;

                    if (_measurement != null)
                    {
                        _measurement.UpdateCalculations(true);
                    }
                    else if (_profile != null)
                    {
                        _profile.UpdateCalculations(true);
                    }

                    OnPassageChanging?.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Wasserstand (Ende)
        /// </summary>
        public double WaterLevelEnd
        {
            // Water-level view of ZPosEnd, converted in both directions like WaterLevelStart.
            get => Commander.Core.Profile.Helper.Converter.ProfileConverterHelper.ProfileHeightConvertBack(Profile, _zposend);
            set => ZPosEnd = Commander.Core.Profile.Helper.Converter.ProfileConverterHelper.ProfileHeightConvert(Profile, value);
        }

        /// <summary>
        /// Beginn
        /// </summary>
        public DateTime DateTimeStart
        {
            get => _datetimestart;
            // A changed start time recalculates the owner with argument true and then signals
            // OnPassageChanging. Nothing checks that it stays before DateTimeEnd.
            set
            {
                if (_datetimestart != value)
                {
                    _datetimestart = value;

                    if (_measurement != null)
                    {
                        _measurement.UpdateCalculations(true);
                    }
                    else if (_profile != null)
                    {
                        _profile.UpdateCalculations(true);
                    }

                    OnPassageChanging?.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Ende
        /// </summary>
        public DateTime DateTimeEnd
        {
            get => _datetimeend;
            set
            {
                if (_datetimeend != value)
                {
                    _datetimeend = value;

                    if (_measurement != null)
                    {
                        _measurement.UpdateCalculations(true);
                    }
                    else if (_profile != null)
                    {
                        _profile.UpdateCalculations(true);
                    }

                    OnPassageChanging?.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Geschwindigkeitenanzahl
        /// </summary>
        public int VelocityCount
        {
            get => _velocitycount;
            // Pushes the new count down to the sections list so it is kept consistent with the
            // passage. No owner recalculation is triggered here.
            set
            {
                if (_velocitycount != value)
                {
                    _velocitycount = value;
                    SectionsList.VelocityCount = value;

                    OnPassageChanging?.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Steuerung Rechts/Links
        /// </summary>
        public Base.Helpers.Profiler.ProfilerPassageDirections Direction
        {
            get => _direction;
            // Raises notifications for both Direction and SelectedDirection, because the picker
            // binding reads the derived pair and would otherwise show a stale entry.
            set
            {
                if (_direction != value)
                {
                    _direction = value;

                    RaisePropertyChanged(() => Direction);
                    RaisePropertyChanged(() => SelectedDirection);

                    OnPassageChanging?.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// ber?cksichtigte Fl?che [m?]
        /// </summary>
        public double Area => SectionsList.Area;

        /// <summary>
        /// ber?cksichtigter Umfang [m]
        /// </summary>
        public double Perimeter => SectionsList.Perimeter;

        /// <summary>
        /// ber?cksichtigter Abfluss [m?/s]
        /// </summary>
        public double Discharge => SectionsList.Discharge;

        /// <summary>
        /// Position [m]
        /// z.B. ?ber Datum
        /// </summary>
        public double ZPos => Commander.Core.Profile.Helper.Converter.ProfileConverterHelper.ProfileHeightConvert(Profile, SectionsList.WaterLevel);

        /// <summary>
        /// Wasserstand [m]
        /// </summary>
        public double WaterLevel => SectionsList.WaterLevel;

        /// <summary>
        /// Durchschnitts Gesschwindigkeit [m/s]
        /// </summary>
        public double VelocityMean => SectionsList.VelocityMean;

        /// <summary>
        /// Durchschnitts Tiefe [m]
        /// </summary>
        public double DepthMean => SectionsList.DepthMean;

        /// <summary>
        /// Breite [m]
        /// </summary>
        public double Width => SectionsList.Width;

        /// <summary>
        /// Profile f?r die Berechnung links [m]
        /// </summary>
        public double Left => _left;

        /// <summary>
        /// Profile f?r die Berechnung rechts [m]
        /// </summary>
        public double Right => _right;
        #endregion

        /// <summary>
        /// Liste mit den Sections
        /// </summary>
        public ProfilerSectionsListObject SectionsList => _sectionslist;
        /// <summary>
        /// Referenz auf die Messung
        /// </summary>
        public ProfilerMeasurementObject Measurement => _measurement;
        /// <summary>
        /// Referenz auf das Profil
        /// </summary>
        public Profile.Models.ProfileModel Profile
        {
            // Resolves the profile model through whichever owner exists: for a measurement it goes
            // through the measurement's profile object. It returns null only for a passage with
            // neither owner, which the constructors do not produce.
            get
            {
                if (_measurement != null)
                {
                    return _measurement.Profile.Profile;
                }
                if (_profile != null)
                {
                    return _profile.Profile;
                }
                return null;
            }
        }
        /// <summary>
        /// Konvertierungsliste
        /// </summary>
        public Dictionary<Base.Helpers.Profiler.ProfilerPassageDirections, String> DirectionsList
        {
            get { return Helper.Profiler.Lists.ProfilerPassageDirectionsList.Instance; }
        }
        /// <summary>
        /// Selektion
        /// </summary>
        public KeyValuePair<Base.Helpers.Profiler.ProfilerPassageDirections, String> SelectedDirection
        {
            // Setting a pair routes through Direction, so only the key matters and the display
            // text is ignored.
            set
            {
                Direction = value.Key;
            }

            get
            {
                // Returns the matching list entry when there is one, so the binding receives a
                // pair from the same dictionary it lists.
                foreach (var item in DirectionsList)
                {
                    if (item.Key == _direction)
                    {
                        return item;
                    }
                }

                // Fallback for a direction missing from the list: it builds a pair whose text
                // comes from the value converter, so the getter does not fail for such values.
                var converter = new Converters.Profiler.ProfilerPassageDirectionValueConverter();
                return new KeyValuePair<Base.Helpers.Profiler.ProfilerPassageDirections, String>(_direction, (String)converter.Convert(_direction, null, null, null));
            }
        }
        /// <summary>
        /// Indexerfunktion
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public String this[string index]
        {
            // Lets bindings fetch localized text by key, as in passage["ProfilerPassage"].
            get { return LngMng.GetString(index); }
        }
        /// <summary>
        /// Zeiger auf die Konfigurationsdaten
        /// </summary>
        public Base.Model.Config.ConfigObject Config
        {
            get { return Base.Model.Config.ConfigObject.Instance; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Konstruktor
        /// </summary>
        public ProfilerPassageObject(ProfilerMeasurementObject measurement)
        {
            _measurement = measurement;
            _profile = _measurement.Profile;

            // The sections list must exist before Clear runs, because Clear empties it and the
            // VelocityCount setter writes through SectionsList.
            _sectionslist = new ProfilerSectionsListObject(_measurement);

            Clear();
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        public ProfilerPassageObject(ProfilerProfileObject profile)
        {
            _measurement = null;
            _profile = profile;

            // A profile-owned passage gets a list bound to the profile. Clear then leaves
            // VelocityCount at the configured default, since there is no measurement to copy it
            // from.
            _sectionslist = new ProfilerSectionsListObject(_profile);

            Clear();
        }
        #endregion

        #region public Functions
        /// <summary>
        /// Liste l?schen
        /// </summary>
        public void Clear()
        {
            // Resets the sections and the inputs that define a new passage. Both times become the
            // same current instant, so start and end coincide. Active, the Z positions and
            // Left/Right keep their values.
            _sectionslist.Clear();

            _datetimestart = DateTime.Now;
            _datetimeend = _datetimestart;

            if (_measurement != null)
            {
                // Assigned through the property rather than the field, so a differing count
                // reaches the sections list and raises OnPassageChanging.
                VelocityCount = _measurement.VelocityCount;
            }

            _direction = Base.Helpers.Profiler.ProfilerPassageDirections.LeftToRight;
        }

        /// <summary>
        /// Kopiert die Eigenschaften von einem anderen Eintrag
        /// </summary>
        /// <param name="reference"></param>
        public void CopyFrom(ProfilerPassageObject reference)
        {
            // A null reference leaves everything unchanged. Otherwise all inputs are copied field
            // by field, bypassing the setters: no clamping, no recalculation and no events take
            // place, so the caller must trigger updates afterwards.
            if (reference != null)
            {
                _active = reference.Active;
                _zposstart = reference.ZPosStart;
                _zposend = reference.ZPosEnd;
                _datetimestart = reference.DateTimeStart;
                _datetimeend = reference.DateTimeEnd;
                _velocitycount = reference.VelocityCount;
                _direction = reference.Direction;

                if (_measurement != null)
                {
                    // Builds a new list and new section objects for this passage's owner instead
                    // of sharing the reference's sections. Each copied section is subscribed to
                    // index changes before CopyFrom and AddItem.
                    _sectionslist = new ProfilerSectionsListObject(_measurement);
                    foreach (var item in reference.SectionsList.SectionItems)
                    {
                        var section = new ProfilerSectionObject(_measurement);

                        _sectionslist.OnIndexChanging += new ProfilerSectionsListObject.IndexChangingEvent(section.DoSelectionChanging);
                        section.CopyFrom(item);
                        _sectionslist.AddItem(section);
                    }
                }
                else if (_profile != null)
                {
                    _sectionslist = new ProfilerSectionsListObject(_profile);
                    foreach (var item in reference.SectionsList.SectionItems)
                    {
                        var section = new ProfilerSectionObject(_profile);

                        section.CopyFrom(item);
                        _sectionslist.AddItem(section);
                    }
                }
            }
        }
        #endregion

        #region internal Functions (Basic)
        /// <summary>
        /// Section an das Ende hinzuf?gen
        /// </summary>
        /// <param name="sectionitem"></param>
        /// <returns></returns>
        internal int AddSectionItem(ProfilerSectionObject sectionitem)
        {
            // Subscribes the section to index-change notifications before appending, then returns
            // what the list's AddItem returns.
            SectionsList.OnIndexChanging += new ProfilerSectionsListObject.IndexChangingEvent(sectionitem.DoSelectionChanging);
            return SectionsList.AddItem(sectionitem);
        }
        /// <summary>
        /// Section an das Ende hinzuf?gen
        /// </summary>
        /// <returns></returns>
        internal int AddSectionItem(ProfilerMeasurementObject measurement)
        {
            var item = new ProfilerSectionObject(measurement);
            // Extends the spacing of the last two sections to place the new one. For example, the
            // last two at 3 and 4 give a new YPos of 5. With a single section at 2 the new one
            // also sits at 2. With none, the section keeps its own default YPos.
            if (SectionsList.SectionItems.Count > 1)
            {
                item.YPos = SectionsList.SectionItems[SectionsList.SectionItems.Count - 1].YPos + (SectionsList.SectionItems[SectionsList.SectionItems.Count - 1].YPos - SectionsList.SectionItems[SectionsList.SectionItems.Count - 2].YPos);
            }
            else if (SectionsList.SectionItems.Count > 0)
            {
                item.YPos = SectionsList.SectionItems[SectionsList.SectionItems.Count - 1].YPos;
            }

            return AddSectionItem(item);
        }
        /// <summary>
        /// Section an das Ende hinzuf?gen
        /// </summary>
        /// <returns></returns>
        internal int AddSectionItem(ProfilerProfileObject profile)
        {
            var item = new ProfilerSectionObject(profile);
            // Same placement rule as the measurement overload, but the new section is bound to the
            // profile.
            if (SectionsList.SectionItems.Count > 1)
            {
                item.YPos = SectionsList.SectionItems[SectionsList.SectionItems.Count - 1].YPos + (SectionsList.SectionItems[SectionsList.SectionItems.Count - 1].YPos - SectionsList.SectionItems[SectionsList.SectionItems.Count - 2].YPos);
            }
            else if (SectionsList.SectionItems.Count > 0)
            {
                item.YPos = SectionsList.SectionItems[SectionsList.SectionItems.Count - 1].YPos;
            }

            return AddSectionItem(item);
        }
        /// <summary>
        /// Section einf?gen
        /// </summary>
        /// <param name="sectionitem"></param>
        internal int InsertSectionItem(ProfilerSectionObject sectionitem)
        {
            // Appends when the list is empty or the new YPos lies beyond the last section. This
            // relies on the list staying sorted ascending by YPos.
            if (SectionsList.SectionItems.Count < 1 || SectionsList.SectionItems.Last().YPos < sectionitem.YPos)
            {
                return AddSectionItem(sectionitem);
            }

            for (int index = 0; index < SectionsList.SectionItems.Count; index++)
            {
                // A section already at exactly this YPos blocks the insert, and the current count
                // is returned without adding anything. For example, with sections at 1, 3 and 5,
                // inserting 3 returns 3 and adds nothing.
                if (ContainsSectionItem(sectionitem.YPos))
                {
                    return SectionsList.SectionItems.Count;
                }

                // Inserts before the first section with a larger YPos. With sections at 1, 3 and
                // 5, inserting 4 lands at index 2, keeping the ascending order.
                if (SectionsList.SectionItems[index].YPos > sectionitem.YPos)
                {
                    SectionsList.OnIndexChanging += new ProfilerSectionsListObject.IndexChangingEvent(sectionitem.DoSelectionChanging);
                    SectionsList.SectionItems.Insert(index, sectionitem);
                    break;
                }
            }

            // Renumbers every section after an insert, because the list position and each
            // section's Index field must agree.
            for (int index = 0; index < SectionsList.SectionItems.Count; index++)
            {
                SectionsList.SectionItems[index].Index = index;
            }

            return SectionsList.SectionItems.Count;
        }
        /// <summary>
        /// Section einf?gen
        /// </summary>
        /// <param name="measurement"></param>
        /// <param name="ypos"></param>
        internal int InsertSectionItem(ProfilerMeasurementObject measurement, double ypos)
        {
            // Creates a measurement-bound section and subscribes it to index changes, then places
            // it at the given YPos through the private overload.
            var sectionitem = new ProfilerSectionObject(measurement);
            _sectionslist.OnIndexChanging += new ProfilerSectionsListObject.IndexChangingEvent(sectionitem.DoSelectionChanging);

            return InsertSectionItem(sectionitem, ypos);
        }
        /// <summary>
        /// Section einf?gen
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="ypos"></param>
        internal int InsertSectionItem(ProfilerProfileObject profile, double ypos)
        {
            var sectionitem = new ProfilerSectionObject(profile);

            return InsertSectionItem(sectionitem, ypos);
        }
        /// <summary>
        /// Section einf?gen
        /// </summary>
        /// <param name="sectionitem"></param>
        private int InsertSectionItem(ProfilerSectionObject sectionitem, double ypos)
        {
            // Unlike the public InsertSectionItem, this places the section at the currently
            // selected index instead of by YPos order, and no duplicate check is made. If the list
            // is empty it simply appends.
            sectionitem.YPos = ypos;
            if (SectionsList.SectionItems.Count > 0)
            {
                SectionsList.OnIndexChanging += new ProfilerSectionsListObject.IndexChangingEvent(sectionitem.DoSelectionChanging);
                // SelectedIndex must be between 0 and the count; for example, a SelectedIndex of
                // -1 makes Insert throw.
                SectionsList.SectionItems.Insert(SectionsList.SelectedIndex, sectionitem);

                for (int index = 0; index < SectionsList.SectionItems.Count; index++)
                {
                    SectionsList.SectionItems[index].Index = index;
                }

                return SectionsList.SectionItems.Count;
            }

            return AddSectionItem(sectionitem);
        }
        /// <summary>
        /// Section l?schen
        /// </summary>
        /// <param name="index"></param>
        internal int RemoveSectionItem(int index)
        {
            // The index must be a valid position when the list is non-empty, otherwise RemoveAt
            // throws. An empty list is returned unchanged as count 0.
            if (SectionsList.SectionItems.Count > 0)
            {
                SectionsList.SectionItems.RemoveAt(index);
                for (int cur = 0; cur < SectionsList.SectionItems.Count; cur++)
                {
                    SectionsList.SectionItems[cur].Index = cur;
                }
                // Keeps the selection inside the list after removing the last entry. For example,
                // with three sections, removing index 2 leaves two and moves SelectedIndex to 1.
                // Emptying the list this way sets it to -1.
                if (index > SectionsList.SectionItems.Count - 1)
                {
                    SectionsList.SelectedIndex = SectionsList.SectionItems.Count - 1;
                }
            }

            return SectionsList.SectionItems.Count;
        }
        /// <summary>
        /// Alle Sections l?schen
        /// </summary>
        internal int RemoveAllSectionItems()
        {
            // The selection is reset to -1 because no section remains to select. The returned
            // count is always 0.
            SectionsList.SectionItems.Clear();
            SectionsList.SelectedIndex = -1;

            return SectionsList.SectionItems.Count;
        }

        /// <summary>
        /// Eintrag an der Stelle vorhanden?
        /// </summary>
        /// <param name="pos"></param>
        internal bool ContainsSectionItem(double pos)
        {
            // Stops at the first section beyond pos, which is only correct while the list is
            // sorted ascending by YPos. The match uses exact double equality, so 2.0 and 2.0000001
            // count as different positions.
            foreach (var item in SectionsList.SectionItems)
            {
                if (item.YPos == pos)
                {
                    return true;
                }
                else if (item.YPos > pos)
                {
                    break;
                }
            }

            return false;
        }
        #endregion

        #region public Functions
        /// <summary>
        /// Berechnung durchf?hren
        /// </summary>
        public void UpdateDischargeCalculations()
        {
            // Every section rebuilds its discharge areas first, because the left and right bounds
            // below are read from those areas.
            foreach (var item in SectionsList.SectionItems)
            {
                item.UpdateDischargeItem();
            }

            // Rechts/Links bestimmen
            double top = double.NaN;
            double bottom = double.NaN;
            // Left and right stay NaN when no section contributes any area or matching point.
            // Profile is dereferenced here, so the passage must have an owner.
            if (Profile.ItemType == Commander.Core.Profile.Helper.Constants.ProfileItemTypes.Point)
            {
                // For point-type profiles the bounds are taken from the outermost geometry. Top is
                // the Y of the first point of the first area in the first section that has areas.
                // Bottom is the Y of the last point of the last area in the last such section.
                foreach (var item in SectionsList.SectionItems)
                {
                    if (item.DischargeAreas.Count > 0)
                    {
                        top = item.DischargeAreas[0].Points[0].Y;
                        break;
                    }
                }

                if (!double.IsNaN(top))
                {
                    foreach (var item in SectionsList.SectionItems.Reverse())
                    {
                        if (item.DischargeAreas.Count > 0)
                        {
                            bottom = item.DischargeAreas[item.DischargeAreas.Count - 1].Points[item.DischargeAreas[item.DischargeAreas.Count - 1].Points.Count - 1].Y;
                            break;
                        }
                    }
                }
            }
            else
            {
                // For other profile types the bounds are the smallest and largest Y among all area
                // points whose Z equals their section's water level, using
                // ValueHelper.DoubleEqual. For example, matching points at Y 1.5, 4.0 and 2.2 give
                // Left 1.5 and Right 4.0.
                foreach (var item in SectionsList.SectionItems)
                {
                    foreach (var area in item.DischargeAreas)
                    {
                        foreach (var point in area.Points)
                        {
                            if (ValueHelper.DoubleEqual(point.Z, item.WaterLevel))
                            {
                                double ypos = point.Y;
                                if (double.IsNaN(top) || top > ypos)
                                {
                                    top = ypos;
                                }
                                if (double.IsNaN(bottom) || bottom < ypos)
                                {
                                    bottom = ypos;
                                }
                            }
                        }
                    }
                }
            }

            // Stored directly and announced explicitly, because Left and Right are read-only
            // properties without setters.
            _left = top;
            _right = bottom;

            RaisePropertyChanged(() => Left);
            RaisePropertyChanged(() => Right);
        }
        /// <summary>
        /// Werte aktualisieren
        /// </summary>
        public void UpdateValues()
        {
            // Refreshes every binding on this passage, which is how the uncached values read from
            // SectionsList reach the view, then asks each section to refresh itself.
            RaiseAllPropertiesChanged();

            foreach (var item in SectionsList.SectionItems)
            {
                item.UpdateValues();
            }
        }
        /// <summary>
        /// Direction aktualisieren
        /// </summary>
        public void UpdateDirection()
        {
            // Selects the first active section with a defined Area, scanning from the start for
            // LeftToRight or Undefined and from the end for RightToLeft. If no section qualifies,
            // or the direction matches no case, the selection is left unchanged.
            switch (Direction)
            {
                case Base.Helpers.Profiler.ProfilerPassageDirections.Undefined:
                case Base.Helpers.Profiler.ProfilerPassageDirections.LeftToRight:
                    {
                        foreach (var item in SectionsList.SectionItems)
                        {
                            if (item.Active && !double.IsNaN(item.Area))
                            {
                                SectionsList.SelectedItem = item;
                                break;
                            }
                        }
                    }
                    break;
                case Base.Helpers.Profiler.ProfilerPassageDirections.RightToLeft:
                    {
                        foreach (var item in SectionsList.SectionItems.Reverse())
                        {
                            if (item.Active && !double.IsNaN(item.Area))
                            {
                                SectionsList.SelectedItem = item;
                                break;
                            }
                        }
                    }
                    break;
            }
        }
        #endregion
    }
}
