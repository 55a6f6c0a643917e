/*
 * Holds one roughness range of a profile, a Y interval from YFrom to YTo with its roughness value,
 * and keeps it consistent with the owning profile and its neighbours in the roughness list. The Y
 * setters first round the input through the distance converter and reject a value that would cross
 * the item's other border. They then clamp it to the span of the whole list, or to the profile's Y
 * range when the list has at most one item, and move the adjacent item's shared border so
 * consecutive ranges stay joined. Every accepted change marks the profile modified and calls
 * UpdateCalculations. Loading from XML and copying write the fields directly and skip all of these
 * steps.
 */
using Commander.Core.Base.Converters;
using Commander.Core.Profile.Converters;
using Commander.Core.Profile.Helper.Lists;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Commander.Core.Profile.Models.Items
{
    /// <summary>
    /// ProfileRoughnessItem contains from and to Y and Roughness values.
    /// </summary>
    public class RoughnessItem : MvxNotifyPropertyChanged
    {

        // From border to wave showing
        internal double _yfrom = double.NaN;

        // From wave showing to border
        internal double _yto = double.NaN;

        // Roughness value
        private double _roughness;

        /// <summary>
        /// Owning profile; its roughness list gives this item's index and neighbours, and its
        /// ProfileList gives the Y limits.
        /// </summary>
        private readonly ProfileModel _profile;

        readonly ProfileDistanceValueConverter distanceconverter = new ProfileDistanceValueConverter();

        readonly RoughnessValueConverter roughnessconverter = new RoughnessValueConverter();


        /// <summary>
        /// Index in the profile's roughness list, or -1 when the item is not in it; the Y setters
        /// use it to find neighbours.
        /// </summary>
        public int ItemIndex
        {
            get
            {
                if (_profile.RoughnessList.RoughnessItems.Contains(this)) return _profile.RoughnessList.RoughnessItems.IndexOf(this);
                return -1;
            }
        }

        /// <summary>
        /// Y where arrow is showing to border.
        /// </summary>
        public double YFrom
        {
            get { return _yfrom; }
            set
            {
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => YFrom);
                    return;
                }

                string xmlstr = (string)distanceconverter.Convert(value, null, null, null);
                value = (double)distanceconverter.ConvertBack(xmlstr, null, null, null);

                if (_yfrom != value)
                {
                    // A YFrom above the current YTo is refused, and the view is told to reread the
                    // old value.
                    if (_yto < value)
                    {
                        RaisePropertyChanged(() => YFrom);
                        return;
                    }

                    _yfrom = value;
                    // Example with one item and a profile Y range of 0 to 10: a YFrom of -2 is
                    // stored as 0, and 12 as 10.
                    if (_profile.RoughnessList.RoughnessItems.Count > 1)
                    {
                        if (_yfrom < _profile.RoughnessList.RoughnessItems[0].YFrom) _yfrom = _profile.RoughnessList.RoughnessItems[0].YFrom;
                        if (_yfrom > _profile.RoughnessList.RoughnessItems[_profile.RoughnessList.RoughnessItems.Count - 1].YTo)
                            _yfrom = _profile.RoughnessList.RoughnessItems[_profile.RoughnessList.RoughnessItems.Count - 1].YTo;
                    }
                    else
                    {
                        if (_yfrom < _profile.ProfileList.YMin) _yfrom = _profile.ProfileList.YMin;
                        if (_yfrom > _profile.ProfileList.YMax) _yfrom = _profile.ProfileList.YMax;
                    }

                    // Clamping can raise YFrom above YTo; YTo is then moved up through its own
                    // setter.
                    if (_yfrom > _yto) YTo = _yfrom;

                    int ind = ItemIndex;
                    // The previous item's YTo follows this YFrom so the ranges stay joined; that
                    // setter then finds this item's YFrom already equal and does not call back,
                    // which keeps the two setters from recursing.
                    if (ind > 0 && !ValueHelper.DoubleEqual(_profile.RoughnessList.RoughnessItems[ind - 1].YTo, _yfrom))
                    {
                        _profile.RoughnessList.RoughnessItems[ind - 1].YTo = _yfrom;
                    }

                    _profile.Modified = true;
                    // Recalculation runs after the neighbour has been updated, so it sees joined
                    // ranges.
                    _profile.UpdateCalculations(false);
                    RaisePropertyChanged(() => YFrom);
                }
            }
        }

        /// <summary>
        /// Y where arrow is showing to border.
        /// </summary>
        public double YTo
        {
            get { return _yto; }
            set
            {
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => YTo);
                    return;
                }

                string xmlstr = (string)distanceconverter.Convert(value, null, null, null);
                value = (double)distanceconverter.ConvertBack(xmlstr, null, null, null);

                if (_yto != value)
                {
                    if (_yfrom > value)
                    {
                        RaisePropertyChanged(() => YTo);
                        return;
                    }

                    _yto = value;
                    if (_profile.RoughnessList.RoughnessItems.Count > 1)
                    {
                        if (_yto < _profile.RoughnessList.RoughnessItems[0].YFrom) _yto = _profile.RoughnessList.RoughnessItems[0].YFrom;
                        if (_yto > _profile.RoughnessList.RoughnessItems[_profile.RoughnessList.RoughnessItems.Count - 1].YTo)
                            _yto = _profile.RoughnessList.RoughnessItems[_profile.RoughnessList.RoughnessItems.Count - 1].YTo;
                    }
                    else
                    {
                        if (_yto < _profile.ProfileList.YMin) _yto = _profile.ProfileList.YMin;
                        if (_yto > _profile.ProfileList.YMax) _yto = _profile.ProfileList.YMax;
                    }

                    if (_yto < _yfrom) YFrom = _yto;

                    int ind = ItemIndex;
                    // Mirror of YFrom: the next item's YFrom follows this YTo, and the equality
                    // check keeps the two setters from calling each other in a loop.
                    if (ind >= 0 && ind < _profile.RoughnessList.RoughnessItems.Count - 1 && !ValueHelper.DoubleEqual(_profile.RoughnessList.RoughnessItems[ind + 1].YFrom, _yto))
                    {
                        _profile.RoughnessList.RoughnessItems[ind + 1].YFrom = _yto;
                    }

                    _profile.Modified = true;
                    _profile.UpdateCalculations(false);
                    RaisePropertyChanged(() => YTo);
                }
            }
        }

        /// <summary>
        /// Roughness value.
        /// </summary>
        public double Roughness
        {
            get { return _roughness; }
            set
            {
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Roughness);
                    return;
                }

                string xmlstr = (string)roughnessconverter.Convert(value, null, null, null);
                value = (double)roughnessconverter.ConvertBack(xmlstr, null, null, null);


                if (_roughness != value)
                {
                    // Checked after rounding: a negative roughness is refused, while zero is
                    // accepted.
                    if (value < 0.0)
                    {
                        RaisePropertyChanged(() => Roughness);
                        return;
                    }

                    _roughness = value;

                    _profile.Modified = true;
                    _profile.UpdateCalculations(false);
                    RaisePropertyChanged(() => Roughness);
                }
            }
        }

        /// <summary>
        /// Width of item
        /// </summary>
        internal double Width
        {
            // Zero after Clear, and negative only if the fields were written directly in the wrong
            // order.
            get { return _yto - _yfrom; }
        }


        /// <summary>
        /// List of the general roughness.
        /// </summary>
        public Dictionary<double, string> RoughnessItemsList
        {
            // Shared dictionary from ProfileRoughnessItemsList.Instance, mapping roughness values
            // to text.
            get { return ProfileRoughnessItemsList.Instance; }
        }

        /// <summary>
        /// Selects from roughness list.
        /// </summary>
        public KeyValuePair<double, string> SelectedRoughnessItem
        {
            // Write-only: the chosen key is rounded to 4 decimals, e.g. 0.123456 to 0.1235, and
            // then passes through the Roughness setter with its own rounding and checks.
            set { Roughness = Math.Round(value.Key, 4); }
        }


        public RoughnessItem(ProfileModel profile)
        {
            _profile = profile;

            // Clear overwrites the NaN initial Y values, so a new item starts at 0 to 0 with
            // roughness 0.1.
            Clear();
        }


        /// <summary>
        /// Clear item of all values.
        /// </summary>
        internal virtual void Clear()
        {
            // No notifications are raised and the profile is not updated.
            _yfrom = 0;
            _yto = 0;
            _roughness = 0.1;
        }


        /// <summary>
        /// Open item from Xml.
        /// </summary>
        /// <param name="xroot">Xml element containing reference node.</param>
        internal void OpenItemXml(XElement xroot)
        {
            // Writes the fields directly: no rounding, clamping, neighbour update, Modified flag
            // or notification, and a missing element keeps the current value. The names equal
            // XML_PROFILE_FROM_Y, XML_PROFILE_TO_Y and XML_PROFILE_ROUGHNESS.
            XElement xnode;
            xnode = XmlHelper.SelectXElement(xroot, "YFrom");
            if (xnode != null) _yfrom = XmlHelper.XmlToFloat(xnode.Value);
            xnode = XmlHelper.SelectXElement(xroot, "YTo");
            if (xnode != null) _yto = XmlHelper.XmlToFloat(xnode.Value);
            xnode = XmlHelper.SelectXElement(xroot, "Roughness");
            if (xnode != null) _roughness = XmlHelper.XmlToFloat(xnode.Value);
        }


        public void CopyFrom(RoughnessItem reference)
        {
            if (reference == null) return;

            // Reads the other item's values through its getters but writes this item's fields
            // directly, so nothing is checked or notified.
            _yfrom = reference.YFrom;
            _yto = reference.YTo;
            _roughness = reference.Roughness;
        }


        public void UpdateLists()
        {
            // Raises changes so bound views reread the roughness list and every property of this
            // item.
            RaisePropertyChanged(() => RoughnessItemsList);
            RaisePropertyChanged(() => Roughness);
            RaiseAllPropertiesChanged();
        }
    }
}
