/*
 * Holds a point item in a profile: a horizontal position, a height and an on/off flag, which are
 * saved to and read from XML. Changing YPos keeps the profile list ordered by YPos, so a value
 * that would pass a neighbour in the list is refused. Each accepted change to YPos or Active marks
 * the item modified, rebuilds its points and then asks the profile to recalculate.
 */
using System.Xml.Linq;
using Commander.Core.Profile;
using Commander.Core.Profile.Models;
using Melvato.Core.Common.Helpers.Xml;
using Commander.Core.Profile.Converters;
using Commander.Core.Profile.Helper.Constants;

namespace Commander.Core.Profile.Models.Items
{
    public class ProfileItemPoint : ProfileItem
    {
        /// <summary>
        /// The value is converted to the converter's string and back again, so the value that is
        /// compared and stored is the one that text form gives back.
        /// </summary>
        public double YPos
        {
            get => _ypos;
            set
            {
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => YPos);
                    return;
                }
                string s = (string)distanceconverter.Convert(value, null, null, null);
                value = (double)distanceconverter.ConvertBack(s, null, null, null);
                if (_ypos != value)
                {
                    // Neighbours in ProfileItems bound the new value, and equal values are
                    // allowed. With neighbours at 1.0 and 3.0, a value of 2.0 or 3.0 is accepted
                    // and 3.5 is refused. A refused value still raises PropertyChanged so that
                    // listeners re-read the old YPos.
                    int itemIndex = ItemIndex;
                    // A list holding a single item skips the neighbour check.
                    if (Profile.ProfileList.ProfileItems.Count != 1)
                    {
                        if (itemIndex == 0)
                        {
                            if (Profile.ProfileList.ProfileItems[itemIndex + 1].YPos < value)
                            {
                                RaisePropertyChanged(() => YPos);
                                return;
                            }
                        }
                        else if (itemIndex == Profile.ProfileList.ProfileItems.Count - 1)
                        {
                            if (Profile.ProfileList.ProfileItems[itemIndex - 1].YPos > value)
                            {
                                RaisePropertyChanged(() => YPos);
                                return;
                            }
                        }
                        else
                        {
                            if (Profile.ProfileList.ProfileItems[itemIndex - 1].YPos > value)
                            {
                                RaisePropertyChanged(() => YPos);
                                return;
                            }
                            if (Profile.ProfileList.ProfileItems[itemIndex + 1].YPos < value)
                            {
                                RaisePropertyChanged(() => YPos);
                                return;
                            }
                        }
                    }
                    // CalcPoints runs before Profile.UpdateCalculations, so the profile is
                    // recalculated only after this item's points reflect the new YPos.
                    _ypos = value;
                    RaisePropertyChanged(() => YPos);
                    Modified = true;
                    CalcPoints();
                    Profile.UpdateCalculations(true);
                }
            }
        }

        /// <summary>
        /// A toggle follows the same steps as YPos but passes false to UpdateCalculations.
        /// </summary>
        public bool Active
        {
            get => _active;
            set
            {
                if (_active != value)
                {
                    _active = value;
                    RaisePropertyChanged(() => Active);
                    Modified = true;
                    CalcPoints();
                    Profile.UpdateCalculations(false);
                }
            }
        }

        private bool _active = true;

        #region Constructor

        public ProfileItemPoint(ProfileModel profile) : base(profile)
        {
            Clear();
        }

        /// <summary>
        /// Clear runs first, so an Active element missing from the XML leaves Active true.
        /// </summary>
        public ProfileItemPoint(ProfileModel profile, XElement xroot) : base(profile)
        {
            Clear();
            OpenItemXml(xroot);
        }

        internal override void Clear()
        {
            base.Clear();
            _itemtype = ProfileItemTypes.Point;
            _active = true;
        }

        #endregion

        #region XML File handling

        /// <summary>
        /// The fields are written directly, so loaded values go through neither the YPos ordering
        /// check nor a recalculation.
        /// </summary>
        private void OpenItemXml(XElement xroot)
        {
            XElement xelement = xroot.SelectXElement("PosHeight");
            if (xelement != null)
            {
                _zpos = ConvertDistance(xelement.Value.XmlToFloat());
            }
            xelement = xroot.SelectXElement("PosWidth");
            if (xelement != null)
            {
                _ypos = ConvertDistance(xelement.Value.XmlToFloat());
            }
            xelement = xroot.SelectXElement("Active");
            if (xelement != null)
            {
                _active = xelement.Value.XmlToBoolean();
            }
        }

        /// <summary>
        /// Writes the same element names that OpenItemXml reads.
        /// </summary>
        internal override void SaveItemXml(XElement xroot)
        {
            XElement xelement = xroot.AddXElement("Item");
            xelement.AddXElement("Type", "Point");
            xelement.AddXElement("PosHeight", _zpos.FloatToXml());
            xelement.AddXElement("PosWidth", _ypos.FloatToXml());
            xelement.AddXElement("Active", _active.BooleanToXml());
        }

        #endregion

        /// <summary>
        /// Active is copied only when the reference is a ProfileItemPoint; for other types the
        /// current flag stays. Modified is reset after the points are rebuilt.
        /// </summary>
        public override void CopyFrom(ProfileItem reference)
        {
            base.CopyFrom(reference);
            if (reference != null)
            {
                ProfileItemPoint profileItemPoint = reference as ProfileItemPoint;
                if (profileItemPoint != null)
                {
                    _active = profileItemPoint.Active;
                }
                CalcPoints();
                Modified = false;
            }
        }
    }
}
