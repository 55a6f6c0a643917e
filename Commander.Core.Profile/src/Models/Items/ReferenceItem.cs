/*
 * Holds one reference measurement of a profile: a radar height, a radar velocity and a reference
 * discharge. From the owning profile's discharge items it derives the flow area, k-factor, radar
 * discharge, reference k-factor and relative error at that height. Each input setter rounds the
 * value through its converter, and only on a real change calls UpdateReference, marks the profile
 * modified, refreshes its views and raises the change. UpdateReference has two modes chosen by the
 * profile's AreaRedMode: one with a fixed k-factor of 1 that also computes the reduction area, and
 * one that interpolates the k-factor as well. NaN means "not available" throughout, and a NaN
 * input makes the results that depend on it NaN.
 */
using Commander.Core.Base.Converters;
using Commander.Core.Profile.Converters;
using Commander.Core.Profile.Helper.Equations;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using System.Linq;
using System.Xml.Linq;

namespace Commander.Core.Profile.Models.Items
{
    /// <summary>
    /// ReferenceItem contains reference values for calculation.
    /// </summary>
    public class ReferenceItem : MvxNotifyPropertyChanged
    {

        /// <summary>
        /// NaN marks an unset input or a result that cannot be derived; the fields after the three
        /// inputs are written only by UpdateReference and, apart from _areared, by Clear.
        /// </summary>
        private double _radarzpos = double.NaN;

        private double _radarvelocity = double.NaN;

        private double _radardischarge = double.NaN;

        private double _radararea = double.NaN;

        private double _radarkfactor = double.NaN;

        private double _referencedischarge = double.NaN;

        private double _referencekfactor = double.NaN;

        private double _referenceerror = double.NaN;

        private double _areared = double.NaN;

        /// <summary>
        /// Owning profile; supplies the discharge items, AreaRedMode, ZInversionMult and the
        /// reference list, and receives the Modified flag and UpdateViews calls.
        /// </summary>
        private readonly ProfileModel _profile;

        /// <summary>
        /// The converters serve only to round a value by formatting it to a string and parsing it
        /// back.
        /// </summary>
        readonly ProfileHeightValueConverter heightconverter = new ProfileHeightValueConverter();

        readonly VelocityValueConverter velocityconverter = new VelocityValueConverter();

        readonly DischargeValueConverter dischargeconverter = new DischargeValueConverter();


        /// <summary>
        /// Position in the profile's reference list, or -1 when this item is not in it.
        /// </summary>
        public int ItemIndex
        {
            get
            {
                if (_profile.ReferenceList.ReferenceItems.Contains(this)) return _profile.ReferenceList.ReferenceItems.IndexOf(this);
                return -1;
            }
        }


        /// <summary>
        /// Z position of reference
        /// </summary>
        public double RadarZPos
        {
            get { return _radarzpos; }
            set
            {
                // NaN leaves the stored value as it is; raising the change anyway makes a bound
                // view reread the old value instead of keeping the rejected input.
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => RadarZPos);
                    return;
                }

                // Formatting and parsing back gives the value exactly the precision the converter
                // writes, so the comparison below ignores smaller differences and re-entering the
                // shown value causes no recalculation.
                string xmlstr = (string)heightconverter.Convert(value, null, null, null);
                value = (double)heightconverter.ConvertBack(xmlstr, null, null, null);

                if (_radarzpos != value)
                {
                    _radarzpos = value;
                    // Derived values are recomputed before the views are refreshed, so the views
                    // show results for the new input.
                    UpdateReference();
                    _profile.Modified = true;
                    _profile.UpdateViews(false);
                    RaisePropertyChanged(() => RadarZPos);
                }
            }
        }


        /// <summary>
        /// Radar velocity
        /// </summary>
        public double RadarVelocity
        {
            get { return _radarvelocity; }
            set
            {
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => RadarVelocity);
                    return;
                }

                string xmlstr = (string)velocityconverter.Convert(value, null, null, null);
                value = (double)velocityconverter.ConvertBack(xmlstr, null, null, null);

                if (_radarvelocity != value)
                {
                    _radarvelocity = value;
                    UpdateReference();
                    _profile.Modified = true;
                    _profile.UpdateViews(false);
                    RaisePropertyChanged(() => RadarVelocity);
                }
            }
        }


        /// <summary>
        ///  Radar discharge
        /// </summary>
        public double RadarDischarge
        {
            // Read-only; set by UpdateReference from area and velocity and, outside area reduction
            // mode, the k-factor.
            get { return _radardischarge; }
        }


        /// <summary>
        /// Reference discharge
        /// </summary>
        public double ReferenceDischarge
        {
            get { return _referencedischarge; }
            set
            {
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => ReferenceDischarge);
                    return;
                }

                string xmlstr = (string)dischargeconverter.Convert(value, null, null, null);
                value = (double)dischargeconverter.ConvertBack(xmlstr, null, null, null);

                if (_referencedischarge != value)
                {
                    _referencedischarge = value;
                    UpdateReference();
                    _profile.Modified = true;
                    _profile.UpdateViews(false);
                    RaisePropertyChanged(() => ReferenceDischarge);
                }
            }
        }

        /// <summary>
        ///  K-Factor
        /// </summary>
        public double ReferenceKFactor
        {
            // Radar k-factor scaled by ReferenceDischarge / RadarDischarge, i.e. the k-factor that
            // would make the radar discharge equal the reference; always NaN in area reduction
            // mode.
            get { return _referencekfactor; }
        }


        /// <summary>
        ///  Error
        /// </summary>
        public double ReferenceError
        {
            get { return _referenceerror; }
        }


        /// <summary>
        ///  Reduction area
        /// </summary>
        public double AreaRed
        {
            // Set only in area reduction mode, as ReferenceDischarge / RadarVelocity, e.g. 2.0 /
            // 0.5 = 4.0; NaN in the other mode, and infinite or NaN when the velocity is zero.
            get { return _areared; }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="profile">The profile</param>
        public ReferenceItem(ProfileModel profile)
        {
            _profile = profile;

            // No calculation runs here, so all values stay NaN until a setter or an outside
            // UpdateReference call fills them.
            Clear();
        }


        /// <summary>
        /// Clear item of all values.
        /// </summary>
        internal virtual void Clear()
        {
            // Resets inputs and derived values without raising changes or touching the profile;
            // _areared keeps its last value.
            _radarzpos = double.NaN;
            _radarvelocity = double.NaN;
            _radardischarge = double.NaN;
            _radararea = double.NaN;
            _radarkfactor = double.NaN;
            _referencedischarge = double.NaN;
            _referencekfactor = double.NaN;
            _referenceerror = double.NaN;
        }


        /// <summary>
        /// Calculate radar reference.
        /// </summary>
        internal void UpdateReference()
        {
            // Area reduction mode: the k-factor is fixed at 1, no reference k-factor is derived,
            // and the flow area is searched in ActiveDischargeItems in stored order.
            if (_profile.AreaRedMode)
            {
                // Calculate flow area
                _radardischarge = double.NaN;
                _radararea = double.NaN;
                _radarkfactor = 1;
                _referencekfactor = double.NaN;
                _referenceerror = double.NaN;

                // Taken before the area search, and NaN whenever ReferenceDischarge or
                // RadarVelocity is NaN.
                _areared = ReferenceDischarge / RadarVelocity;

                if (!double.IsNaN(_radarzpos))
                {
                    // With exactly one active item its area is used whatever the radar height;
                    // with none, the search below finds nothing and the area stays NaN.
                    if (_profile.DischargeList.ActiveDischargeItems.Count == 1)
                    {
                        _radararea = _profile.DischargeList.ActiveDischargeItems[0].Area;
                    }
                    else
                    {
                        // isp comes from scanning from the last item down to the first one whose
                        // height equals the radar height (then iup is the same index) or lies
                        // below it; iup is then the first item from the start lying above it.
                        // Multiplying both sides by ZInversionMult reverses both comparisons when
                        // it is negative. Example with heights 0.1, 0.2, 0.3 and radar height
                        // 0.25: isp = 1, iup = 2, and the area is interpolated between those two
                        // items. A height outside the items' range leaves one index at -1 and the
                        // area NaN.
                        int isp = -1;
                        int iup = -1;
                        for (int i = _profile.DischargeList.ActiveDischargeItems.Count - 1; i >= 0; i--)
                        {
                            if (ValueHelper.DoubleEqual(_radarzpos, _profile.DischargeList.ActiveDischargeItems[i].ZPos))
                            {
                                isp = i; iup = i;
                                break;
                            }

                            if (_radarzpos * _profile.ZInversionMult > _profile.DischargeList.ActiveDischargeItems[i].ZPos * _profile.ZInversionMult)
                            {
                                isp = i;
                                break;
                            }
                        }

                        if (iup < 0)
                        {
                            for (int i = 0; i < _profile.DischargeList.ActiveDischargeItems.Count; i++)
                            {
                                if (_radarzpos * _profile.ZInversionMult < _profile.DischargeList.ActiveDischargeItems[i].ZPos * _profile.ZInversionMult)
                                {
                                    iup = i;
                                    break;
                                }
                            }
                        }

                        if (isp >= 0 && iup >= 0)
                        {
                            // Equal indexes mean an exact height match and isp < iup brackets the
                            // height; isp > iup, possible only when the multiplied heights do not
                            // rise with the index, leaves the area NaN.
                            if (isp == iup)
                            {
                                _radararea = _profile.DischargeList.ActiveDischargeItems[isp].Area;
                            }
                            else if (isp < iup)
                            {
                                _radararea = ProfileEquations.LinearInterpolationZ(
                                    new ProfilePoint(_profile.DischargeList.ActiveDischargeItems[isp].Area, _profile.DischargeList.ActiveDischargeItems[isp].ZPos),
                                    new ProfilePoint(_profile.DischargeList.ActiveDischargeItems[iup].Area, _profile.DischargeList.ActiveDischargeItems[iup].ZPos),
                                    _radarzpos);
                            }
                        }
                    }
                }
                else
                {
                    _radararea = double.NaN;
                }


                // Since _areared is NaN whenever ReferenceDischarge or RadarVelocity is, the radar
                // discharge in this mode also stays NaN until a reference discharge is entered.
                if (!double.IsNaN(_radararea) && !double.IsNaN(_areared))
                {
                    _radardischarge = _radararea * _radarvelocity;
                }
                else
                {
                    _radardischarge = double.NaN;
                }


                // Calculation error
                if (!double.IsNaN(_referencedischarge) && !double.IsNaN(_radardischarge))
                {
                    // Relative deviation of the reference from the radar discharge, e.g. (1.1 -
                    // 1.0) / 1.0 = 0.1; a radar discharge of zero gives an infinite or NaN result.
                    _referenceerror = (_referencedischarge - _radardischarge) / _radardischarge;
                }
                else
                {
                    _referenceerror = double.NaN;
                }
                // One notification for every property, since several derived values may have
                // changed at once.
                RaiseAllPropertiesChanged();
                return;
            }

            // Normal mode: area and k-factor are both interpolated at the radar height.
            _areared = double.NaN;

            // No active discharge items: every derived value is set to NaN and nothing is
            // searched.
            if (_profile.DischargeList.ActiveDischargeItems.Count < 1)
            {
                _radardischarge = double.NaN;
                _radararea = double.NaN;
                _radarkfactor = double.NaN;
                _referencekfactor = double.NaN;
                _referenceerror = double.NaN;
                _areared = double.NaN;

                RaiseAllPropertiesChanged();
                return;
            }

            // Calculate flow area
            _radararea = double.NaN;
            if (!double.IsNaN(_radarzpos))
            {
                // The area search runs on a reversed copy of SortedDischargeItems, while the
                // k-factor search below uses ActiveDischargeItems in stored order; in both, the
                // bracket search expects heights to rise with the index.
                var sortedlist = new System.Collections.ObjectModel.ObservableCollection<DischargeItem>(_profile.DischargeList.SortedDischargeItems.Reverse());

                if (sortedlist.Count == 1)
                {
                    _radararea = sortedlist[0].Area;
                }
                else if (sortedlist.Count > 1)
                {
                    int isp = -1;
                    int iup = -1;

                    for (int i = sortedlist.Count - 1; i >= 0; i--)
                    {
                        if (ValueHelper.DoubleEqual(_radarzpos, sortedlist[i].ZPos))
                        {
                            isp = i; iup = i;
                            break;
                        }

                        if (_radarzpos * _profile.ZInversionMult > sortedlist[i].ZPos * _profile.ZInversionMult)
                        {
                            isp = i;
                            break;
                        }
                    }

                    if (iup < 0)
                    {
                        for (int i = 0; i < sortedlist.Count; i++)
                        {
                            if (_radarzpos * _profile.ZInversionMult < sortedlist[i].ZPos * _profile.ZInversionMult)
                            {
                                iup = i;
                                break;
                            }
                        }
                    }


                    if (isp >= 0 && iup >= 0)
                    {
                        if (isp == iup)
                        {
                            _radararea = sortedlist[isp].Area;
                        }
                        else if (isp < iup)
                        {
                            _radararea = ProfileEquations.LinearInterpolationZ(
                                new ProfilePoint(sortedlist[isp].Area, sortedlist[isp].ZPos),
                                new ProfilePoint(sortedlist[iup].Area, sortedlist[iup].ZPos),
                                _radarzpos);
                        }
                    }
                }
            }
            else
            {
                _radararea = double.NaN;
            }

            // Same bracket search as for the area, with KFactor as the interpolated value.
            _radarkfactor = double.NaN;
            if (!double.IsNaN(_radarzpos))
            {
                var activelist = _profile.DischargeList.ActiveDischargeItems;
                if (activelist.Count == 1)
                {
                    _radarkfactor = activelist[0].KFactor;
                }
                else if (activelist.Count > 1)
                {
                    int isp = -1;
                    int iup = -1;

                    for (int i = activelist.Count - 1; i >= 0; i--)
                    {
                        if (ValueHelper.DoubleEqual(_radarzpos, activelist[i].ZPos))
                        {
                            isp = i; iup = i;
                            break;
                        }

                        if (_radarzpos * _profile.ZInversionMult > activelist[i].ZPos * _profile.ZInversionMult)
                        {
                            isp = i;
                            break;
                        }
                    }

                    if (iup < 0)
                    {
                        for (int i = 0; i < activelist.Count; i++)
                        {
                            if (_radarzpos * _profile.ZInversionMult < activelist[i].ZPos * _profile.ZInversionMult)
                            {
                                iup = i;
                                break;
                            }
                        }
                    }


                    if (isp >= 0 && iup >= 0)
                    {
                        if (isp == iup)
                        {
                            _radarkfactor = activelist[isp].KFactor;
                        }
                        else if (isp < iup)
                        {
                            _radarkfactor = ProfileEquations.LinearInterpolationZ(
                                new ProfilePoint(activelist[isp].KFactor, activelist[isp].ZPos),
                                new ProfilePoint(activelist[iup].KFactor, activelist[iup].ZPos),
                                _radarzpos);
                        }
                    }
                }
            }
            else
            {
                _radarkfactor = double.NaN;
            }

            // Reference discharge from radar calculations
            if (!double.IsNaN(_radarvelocity) && !double.IsNaN(_radararea) && !double.IsNaN(_radarkfactor))
            {
                // Example: area 2.0, velocity 0.5 and k-factor 0.9 give a radar discharge of 0.9.
                _radardischarge = _radararea * _radarvelocity * _radarkfactor;
            }
            else
            {
                _radardischarge = double.NaN;
            }

            // Calculate K-Factor
            if (!double.IsNaN(_radarkfactor) && !double.IsNaN(_referencedischarge) && !double.IsNaN(_radardischarge))
            {
                // Example: k-factor 0.9, reference discharge 1.0 and radar discharge 0.9 give 0.9
                // * 1.0 / 0.9 = 1.0.
                _referencekfactor = _radarkfactor * _referencedischarge / _radardischarge;
            }
            else
            {
                _referencekfactor = double.NaN;
            }
            // Calculation error
            if (!double.IsNaN(_referencedischarge) && !double.IsNaN(_radardischarge))
            {
                _referenceerror = (_referencedischarge - _radardischarge) / _radardischarge;
            }
            else
            {
                _referenceerror = double.NaN;
            }


            RaiseAllPropertiesChanged();
        }


        /// <summary>
        /// Open item from Xml.
        /// </summary>
        /// <param name="xroot">Xml element containing reference node.</param>
        internal void OpenItemXml(XElement xroot)
        {
            // Values go through the setters, so each one is rounded and triggers a recalculation,
            // the Modified flag and a view refresh; a missing element keeps the current value. The
            // names equal XML_PROFILE_POS_Z, XML_PROFILE_VELOCITY and XML_PROFILE_DISCHARGE.
            XElement xnode = XmlHelper.SelectXElement(xroot, "PosHeight");
            if (xnode != null) RadarZPos = XmlHelper.XmlToFloat(xnode.Value);
            xnode = XmlHelper.SelectXElement(xroot, "Velocity");
            if (xnode != null) RadarVelocity = XmlHelper.XmlToFloat(xnode.Value);
            xnode = XmlHelper.SelectXElement(xroot, "Discharge");
            if (xnode != null) ReferenceDischarge = XmlHelper.XmlToFloat(xnode.Value);
        }


        public void CopyFrom(ReferenceItem reference)
        {
            if (reference == null) return;
        }
    }
}
