using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MvvmCross.ViewModels;
using Commander.Core.Base.Helpers.Spectrum;
using Commander.Core.Base.Helpers.Spectrum.Constants;
using Commander.Core.Schema.Helper.Measurement;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Helper.Spectrum.Constants;
using Commander.Core.Base.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Physics;

namespace Commander.Core.Schema.Helper.Spectrum
{
    /// <summary>
    /// Deriving from MvxNotifyPropertyChanged supplies RaisePropertyChanged. Each call here takes
    /// the property name from a lambda, so renaming a property keeps its notification in step.
    /// </summary>
    public class SpectrumObject: MvxNotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Points are kept in insertion order, and Add(int,int,int) only appends a point whose X is
        /// above the last one. SpectrumPoints returns this same instance, so changes made through
        /// that property skip that check.
        /// </summary>
        private readonly ObservableCollection<SpectrumPoint> _spectrumpoints;

        /// <summary>
        /// Keyed by item ID. The sorted order makes MeasurementItems come out in ascending ID
        /// order.
        /// </summary>
        private readonly SortedDictionary<byte, MeasurementItem> _measurementitems;

        /// <summary>
        /// Holds at most one spectrum per USHSpectrumType because the type is the key.
        /// UpdateUSHXAxis reads the temperature of the first entry in enumeration order.
        /// </summary>
        private readonly Dictionary<USHSpectrumType, USHSpectrumObject> _ushspectrumitems;

        /// <summary>
        /// Stays null until AddLaserSpectrum is called, and Clear sets it back to null.
        /// </summary>
        private LaserSpectrumObject _laserspectrum;

        /// <summary>
        /// -1 until an index is assigned.
        /// </summary>
        private int _index = -1;

        private DateTime _datetime;

        /// <summary>
        /// Starts at the enum's default value. TechnicalLine sets it to RX30, and Velocity and
        /// Quality choose different item IDs when it is USH.
        /// </summary>
        private SpectrumType _spectrumtype;

        /// <summary>
        /// -9999 marks a reading that was not received or could not be parsed.
        /// </summary>
        private int _vel = -9999;

        private int _emv = -9999;

        private int _add = -9999;

        private int _mco = -9999;

        private int _amp = -9999;

        private int _tbl = -9999;

        private int _snr = -9999;

        private int _scr = -9999;

        private int _nav = -9999;

        /// <summary>
        /// Min and Max start at 0 and also fall back to 0 when parsing fails, so a 0 here can come
        /// from a missing or unparsable value as well as from a real reading of 0.
        /// </summary>
        private int _min = 0;

        private int _max = 0;

        private int _dur = -9999;

        private int _lev = -9999;

        /// <summary>
        /// The ten approach fields from here to _approachpeak are filled together from the first
        /// RAW field, at 4-character offsets 0 to 36.
        /// </summary>
        private int _approachvelmin = -9999;

        private int _approachvelmean = -9999;

        private int _approachvelmax = -9999;

        private int _approachmax1 = -9999;

        private int _approachsink = -9999;

        private int _approachmax2 = -9999;

        private int _approachmax1max2 = -9999;

        private int _approachpeaksink = -9999;

        private int _approachsnr = -9999;

        private int _approachpeak = -9999;

        /// <summary>
        /// The approach fields _approachnumsmooth and _approachnetcsr come from the second RAW
        /// field, two characters each.
        /// </summary>
        private int _approachnumsmooth = -9999;

        private int _approachnetcsr = -9999;

        /// <summary>
        /// The depart fields mirror the approach fields, taken from the third RAW field (ten
        /// 4-character values) and the fourth RAW field (two 2-character values).
        /// </summary>
        private int _departvelmin = -9999;

        private int _departvelmean = -9999;

        private int _departvelmax = -9999;

        private int _departmax1 = -9999;

        private int _departsink = -9999;

        private int _departmax2 = -9999;

        private int _departmax1max2 = -9999;

        private int _departpeaksink = -9999;

        private int _departsnr = -9999;

        private int _departpeak = -9999;

        private int _departnumsmooth = -9999;

        private int _departnetcsr = -9999;

        /// <summary>
        /// _amprms1 and _amprms2 come from the fifth RAW field. _ampmodule1 and _ampmodule2 are
        /// never written here and keep -9999.
        /// </summary>
        private int _amprms1 = -9999;

        private int _amprms2 = -9999;

        private int _ampmodule1 = -9999;

        private int _ampmodule2 = -9999;

        /// <summary>
        /// TechnicalLine reads this from field index 5 or 6, depending on how many fields the RAW
        /// record has.
        /// </summary>
        private int _ampmean = -9999;

        /// <summary>
        /// The three bit fields hold the raw characters, not numbers. They stay empty until a RAW
        /// record brings a bit field of at least 16 characters.
        /// </summary>
        private string _approachbit = "";

        private string _departbit = "";

        private string _errorbit = "";

        /// <summary>
        /// The five monitor readings from here to _monitor2 are two-digit values cut from a single
        /// RAW field of at least 10 characters.
        /// </summary>
        private int _errorcount = -9999;

        private int _noiseofoffset = -9999;

        private int _overmodulation = -9999;

        private int _monitor1 = -9999;

        private int _monitor2 = -9999;

        /// <summary>
        /// Taken from the last RAW field, which is index 8 or index 9 depending on the layout.
        /// </summary>
        private int _measvalue = -9999;

        /// <summary>
        /// Echo values in arrival order, appended only by AddUSHValue and emptied by Clear.
        /// UpdateUSHXAxis reads positions 2 to 6 once more than eight are present.
        /// </summary>
        private readonly ObservableCollection<int> _ushvalues;

        // Werte (Min, ....) für RX60 < 4.13.4
        private double _ushvalue2;

        /// <summary>
        /// These display values start at 0.0, the default for double, and not at NaN. Only Clear
        /// sets them to NaN.
        /// </summary>
        private double _ushvalue3;

        private double _ushvalue4;

        private double _ushvalue5;

        private double _ushvalue6;

        #endregion

        #region Constructors

        /// <summary>
        /// A new object has empty collections, no laser spectrum, the sentinel readings from the
        /// field initialisers and SpectrumType at its default.
        /// </summary>
        public SpectrumObject()
        {
            _spectrumpoints = new ObservableCollection<SpectrumPoint>();
            _measurementitems = new SortedDictionary<byte, MeasurementItem>();
            _ushspectrumitems = new Dictionary<USHSpectrumType, USHSpectrumObject>();
            _ushvalues = new ObservableCollection<int>();

            _laserspectrum = null;
            // The timestamp is the creation time until it is set or a laser spectrum is added.
            _datetime = DateTime.Now;
        }

        #endregion
        #region properties

        #region Common

        public ObservableCollection<SpectrumPoint> SpectrumPoints
        {
            get
            {
                return _spectrumpoints;
            }
        }

        /// <summary>
        /// Returns a new collection on every read, ordered by item ID. Changes to it do not reach
        /// the stored items, and bound views only see updates when MeasurementItems change is
        /// raised.
        /// </summary>
        public ObservableCollection<MeasurementItem> MeasurementItems
        {
            get
            {
                return new ObservableCollection<MeasurementItem>(_measurementitems.Values);
            }
        }

        public Dictionary<USHSpectrumType, USHSpectrumObject> USHSpectrumItems
        {
            get
            {
                // The live dictionary is returned, so entries added through it skip the first-wins
                // and None rules of AddUSHSpectrum.
                return _ushspectrumitems;
            }
        }


        public LaserSpectrumObject LaserSpectrum
        {
            get
            {
                // Null until a laser spectrum is added. The value changes without a notification,
                // because neither AddLaserSpectrum nor Clear raises one for this property.
                return _laserspectrum;
            }
        }

        public int Index
        {
            get
            {
                // Holds whatever was last assigned, with no range check.
                return _index;
            }

            // Like every setter in this object, it stores the value without comparing it to the
            // old one, so each assignment raises a notification even when nothing changed.
            set
            {
                _index = value;
                RaisePropertyChanged(() => Index);
            }
        }

        public DateTime DateTime
        {
            get
            {
                return _datetime;
            }

            // Assigning through this setter notifies bound views, but AddLaserSpectrum writes the
            // field directly and does not.
            set
            {
                _datetime = value;
                RaisePropertyChanged(() => DateTime);
            }
        }

        public SpectrumType SpectrumType
        {
            get
            {
                return _spectrumtype;
            }

            // Changing the type changes what Velocity and Quality return, yet only the
            // SpectrumType notification is raised here, so views bound to those two are not
            // refreshed by this setter.
            set
            {
                _spectrumtype = value;
                RaisePropertyChanged(() => SpectrumType);
            }
        }

        /// <summary>
        /// Set from Add(string) by the keys "Vel" and "Geschw". Like the other readings, a setter
        /// that is never called leaves -9999.
        /// </summary>
        public int Vel
        {
            get
            {
                return _vel;
            }

            set
            {
                _vel = value;
                RaisePropertyChanged(() => Vel);
            }
        }

        public int EmV
        {
            get
            {
                return _emv;
            }

            set
            {
                _emv = value;
                RaisePropertyChanged(() => EmV);
            }
        }

        public int Add_
        {
            get
            {
                return _add;
            }

            set
            {
                _add = value;
                RaisePropertyChanged(() => Add_);
            }
        }

        public int MCo
        {
            get
            {
                return _mco;
            }

            set
            {
                _mco = value;
                RaisePropertyChanged(() => MCo);
            }
        }

        public int Amp
        {
            get
            {
                return _amp;
            }

            set
            {
                _amp = value;
                RaisePropertyChanged(() => Amp);
            }
        }

        public int Tbl
        {
            get
            {
                return _tbl;
            }

            set
            {
                _tbl = value;
                RaisePropertyChanged(() => Tbl);
            }
        }

        public int SNR
        {
            get
            {
                return _snr;
            }

            set
            {
                _snr = value;
                RaisePropertyChanged(() => SNR);
            }
        }

        public int SCR
        {
            get
            {
                return _scr;
            }

            set
            {
                _scr = value;
                RaisePropertyChanged(() => SCR);
            }
        }

        public int NAv
        {
            get
            {
                return _nav;
            }

            set
            {
                _nav = value;
                RaisePropertyChanged(() => NAv);
            }
        }

        /// <summary>
        /// Set by the keys "Min" and "NMi", with 0 as the fallback when the value cannot be parsed.
        /// </summary>
        public int Min
        {
            get
            {
                return _min;
            }

            set
            {
                _min = value;
                RaisePropertyChanged(() => Min);
            }
        }

        public int Max
        {
            get
            {
                return _max;
            }

            set
            {
                _max = value;
                RaisePropertyChanged(() => Max);
            }
        }

        public int Dur
        {
            get
            {
                return _dur;
            }

            set
            {
                _dur = value;
                RaisePropertyChanged(() => Dur);
            }
        }

        public int Lev
        {
            get
            {
                return _lev;
            }

            set
            {
                _lev = value;
                RaisePropertyChanged(() => Lev);
            }
        }

        /// <summary>
        /// The same pattern runs through all the approach, depart, amplitude and monitor properties
        /// below: a plain store plus a notification, written mainly by TechnicalLine.
        /// </summary>
        public int ApproachVelMin
        {
            get
            {
                return _approachvelmin;
            }

            set
            {
                _approachvelmin = value;
                RaisePropertyChanged(() => ApproachVelMin);
            }
        }

        public int ApproachVelMean
        {
            get
            {
                return _approachvelmean;
            }

            set
            {
                _approachvelmean = value;
                RaisePropertyChanged(() => ApproachVelMean);
            }
        }

        public int ApproachVelMax
        {
            get
            {
                return _approachvelmax;
            }

            set
            {
                _approachvelmax = value;
                RaisePropertyChanged(() => ApproachVelMax);
            }
        }

        public int ApproachMax1
        {
            get
            {
                return _approachmax1;
            }

            set
            {
                _approachmax1 = value;
                RaisePropertyChanged(() => ApproachMax1);
            }
        }

        public int ApproachSink
        {
            get
            {
                return _approachsink;
            }

            set
            {
                _approachsink = value;
                RaisePropertyChanged(() => ApproachSink);
            }
        }

        public int ApproachMax2
        {
            get
            {
                return _approachmax2;
            }

            set
            {
                _approachmax2 = value;
                RaisePropertyChanged(() => ApproachMax2);
            }
        }

        public int ApproachMax1Max2
        {
            get
            {
                return _approachmax1max2;
            }

            set
            {
                _approachmax1max2 = value;
                RaisePropertyChanged(() => ApproachMax1Max2);
            }
        }

        public int ApproachPeakSink
        {
            get
            {
                return _approachpeaksink;
            }

            set
            {
                _approachpeaksink = value;
                RaisePropertyChanged(() => ApproachPeakSink);
            }
        }

        public int ApproachSNR
        {
            get
            {
                return _approachsnr;
            }

            set
            {
                _approachsnr = value;
                RaisePropertyChanged(() => ApproachSNR);
            }
        }

        public int ApproachPeak
        {
            get
            {
                return _approachpeak;
            }

            set
            {
                _approachpeak = value;
                RaisePropertyChanged(() => ApproachPeak);
            }
        }

        public int ApproachNumSmooth
        {
            get
            {
                return _approachnumsmooth;
            }

            set
            {
                _approachnumsmooth = value;
                RaisePropertyChanged(() => ApproachNumSmooth);
            }
        }

        public int ApproachNetCSR
        {
            get
            {
                return _approachnetcsr;
            }

            set
            {
                _approachnetcsr = value;
                RaisePropertyChanged(() => ApproachNetCSR);
            }
        }

        public int DepartVelMin
        {
            get
            {
                return _departvelmin;
            }

            set
            {
                _departvelmin = value;
                RaisePropertyChanged(() => DepartVelMin);
            }
        }

        public int DepartVelMean
        {
            get
            {
                return _departvelmean;
            }

            set
            {
                _departvelmean = value;
                RaisePropertyChanged(() => DepartVelMean);
            }
        }

        public int DepartVelMax
        {
            get
            {
                return _departvelmax;
            }

            set
            {
                _departvelmax = value;
                RaisePropertyChanged(() => DepartVelMax);
            }
        }

        public int DepartMax1
        {
            get
            {
                return _departmax1;
            }

            set
            {
                _departmax1 = value;
                RaisePropertyChanged(() => DepartMax1);
            }
        }

        public int DepartSink
        {
            get
            {
                return _departsink;
            }

            set
            {
                _departsink = value;
                RaisePropertyChanged(() => DepartSink);
            }
        }

        public int DepartMax2
        {
            get
            {
                return _departmax2;
            }

            set
            {
                _departmax2 = value;
                RaisePropertyChanged(() => DepartMax2);
            }
        }

        public int DepartMax1Max2
        {
            get
            {
                return _departmax1max2;
            }

            set
            {
                _departmax1max2 = value;
                RaisePropertyChanged(() => DepartMax1Max2);
            }
        }

        public int DepartPeakSink
        {
            get
            {
                return _departpeaksink;
            }

            set
            {
                _departpeaksink = value;
                RaisePropertyChanged(() => DepartPeakSink);
            }
        }

        public int DepartSNR
        {
            get
            {
                return _departsnr;
            }

            set
            {
                _departsnr = value;
                RaisePropertyChanged(() => DepartSNR);
            }
        }

        public int DepartPeak
        {
            get
            {
                return _departpeak;
            }

            set
            {
                _departpeak = value;
                RaisePropertyChanged(() => DepartPeak);
            }
        }

        public int DepartNumSmooth
        {
            get
           {
                return _departnumsmooth;
            }

            set
            {
                _departnumsmooth = value;
                RaisePropertyChanged(() => DepartNumSmooth);
            }
        }

        public int DepartNetCSR
        {
            get
            {
                return _departnetcsr;
            }

            set
            {
                _departnetcsr = value;
                RaisePropertyChanged(() => DepartNetCSR);
            }
        }

        public int AmpRMS1
        {
            get
            {
                return _amprms1;
            }

            set
            {
                _amprms1 = value;
                RaisePropertyChanged(() => AmpRMS1);
            }
        }

        public int AmpRMS2
        {
            get
            {
                return _amprms2;
            }

            set
            {
                _amprms2 = value;
                RaisePropertyChanged(() => AmpRMS2);
            }
        }

        public int AmpModule1
        {
            get
            {
                return _ampmodule1;
            }

            set
            {
                _ampmodule1 = value;
                RaisePropertyChanged(() => AmpModule1);
            }
        }

        public int AmpModule2
        {
            get
            {
                return _ampmodule2;
            }

            set
            {
                _ampmodule2 = value;
                RaisePropertyChanged(() => AmpModule2);
            }
        }

        public int AmpMean
        {
            get
            {
                return _ampmean;
            }

            set
            {
                _ampmean = value;
                RaisePropertyChanged(() => AmpMean);
            }
        }

        /// <summary>
        /// TechnicalLine stores four raw characters here, with no check of their content.
        /// </summary>
        public string ApproachBit
        {
            get
            {
                return _approachbit;
            }

            set
            {
                _approachbit = value;
                RaisePropertyChanged(() => ApproachBit);
            }
        }

        public string DepartBit
        {
            get
            {
                return _departbit;
            }

            set
            {
                _departbit = value;
                RaisePropertyChanged(() => DepartBit);
            }
        }

        public string ErrorBit
        {
            get
            {
                return _errorbit;
            }

            set
            {
                _errorbit = value;
                RaisePropertyChanged(() => ErrorBit);
            }
        }

        public int ErrorCount
        {
            get
            {
                return _errorcount;
            }

            set
            {
                _errorcount = value;
                RaisePropertyChanged(() => ErrorCount);
            }
        }

        public int NoiseOfOffset
        {
            get
            {
                return _noiseofoffset;
            }

            set
            {
                _noiseofoffset = value;
                RaisePropertyChanged(() => NoiseOfOffset);
            }
        }

        public int Overmodulation
        {
            get
            {
                return _overmodulation;
            }

            set
            {
                _overmodulation = value;
                RaisePropertyChanged(() => Overmodulation);
            }
        }

        public int Monitor1
        {
            get
            {
                return _monitor1;
            }

            set
            {
                _monitor1 = value;
                RaisePropertyChanged(() => Monitor1);
            }
        }

        public int Monitor2
        {
            get
            {
                return _monitor2;
            }

            set
            {
                _monitor2 = value;
                RaisePropertyChanged(() => Monitor2);
            }
        }

        public int MeasValue
        {
            get
            {
                return _measvalue;
            }

            set
            {
                _measvalue = value;
                RaisePropertyChanged(() => MeasValue);
            }
        }



        #endregion
        #region Ultrasonic

        public ObservableCollection<int> USHValues
        {
            get
            {
                // The same instance is returned each time, so CollectionChanged events from
                // AddUSHValue and Clear reach views bound to it.
                return _ushvalues;
            }
        }

        // Werte (Min, ....) für RX60 < 4.13.4
        public double USHValue2
        {
            get
            {
                return _ushvalue2;
            }

            set
            {
                _ushvalue2 = value;
                RaisePropertyChanged(() => USHValue2);
            }
        }

        public double USHValue3
        {
            get
            {
                return _ushvalue3;
            }

            set
            {
                _ushvalue3 = value;
                RaisePropertyChanged(() => USHValue3);
            }
        }

        public double USHValue4
        {
            get
            {
                return _ushvalue4;
            }

            set
            {
                _ushvalue4 = value;
                RaisePropertyChanged(() => USHValue4);
            }
        }

        public double USHValue5
        {
            get
            {
                return _ushvalue5;
            }

            set
            {
                _ushvalue5 = value;
                RaisePropertyChanged(() => USHValue5);
            }
        }

        public double USHValue6
        {
            get
            {
                return _ushvalue6;
            }

            set
            {
                _ushvalue6 = value;
                RaisePropertyChanged(() => USHValue6);
            }
        }

        #endregion
        #region MeasurementItem


        /// <summary>
        /// Returns null when none of the expected IDs is present.
        /// </summary>
        public MeasurementItem Velocity
        {
            get
            {
                // For a USH spectrum only ID 1 counts. For any other type, ID 2 wins if its unit
                // list is Velocity, and ID 3 is the fallback with no unit check. Example: items
                // {2: velocity, 3: other} give ID 2; items {2: other, 3: anything} give ID 3.
                if(SpectrumType== SpectrumType.USH)
                {
                    if(_measurementitems.ContainsKey(1))
                    {
                        return _measurementitems[1];
                    }
                }
                else
                {
                    if (_measurementitems.ContainsKey(2) && _measurementitems[2].UnitListType==UnitListTypes.Velocity)
                    {
                        return _measurementitems[2];
                    }

                    // When neither ID 2 nor ID 3 is a velocity item, this returns ID 3, and
                    // Quality returns the same ID 3 item because its test also passes.
                    if (_measurementitems.ContainsKey(3))
                    {
                        return _measurementitems[3];
                    }
                }

                return null;

            }
        }

       public  MeasurementItem Quality
        {
            get
            {

                // A USH spectrum takes quality from ID 5 alone and ignores IDs 3 and 4.
                if(SpectrumType== SpectrumType.USH)
                {
                    if(_measurementitems.ContainsKey(5))
                    {
                        return _measurementitems[5];
                    }

                }
                else
                {
                    // ID 3 counts as quality only when it is not a velocity item. This mirrors
                    // Velocity, which falls back to ID 3 when ID 2 is not velocity; in that case
                    // quality comes from ID 4.
                    if(_measurementitems.ContainsKey(3) && _measurementitems[3].UnitListType!=UnitListTypes.Velocity)
                    {
                        return _measurementitems[3];
                    }

                    // ID 4 is returned with no unit check. Example: items {2: velocity, 3:
                    // velocity, 4: x} give Velocity from ID 2 and Quality from ID 4.
                    if (_measurementitems.ContainsKey(4))
                    {
                        return _measurementitems[4];
                    }
                }

                return null;

            }
        }


        #endregion

        #endregion

        #region methods

        /// <summary>
        /// Resets the collections and the laser spectrum, and sets the echo display values to NaN.
        /// The scalar readings, the type, the index and the timestamp keep their values, and no
        /// property change is raised for them.
        /// </summary>
        public void Clear()
        {
            // Clearing the ObservableCollections raises their own Reset events. The dictionary
            // clears raise nothing, so views bound to MeasurementItems, Velocity or Quality keep
            // stale values until some later notification.
            _spectrumpoints.Clear();

            _measurementitems.Clear();

            _ushspectrumitems.Clear();

            _ushvalues.Clear();

            // Werte (Min, ....) für RX60 < 4.13.4
            _ushvalue2 = double.NaN;
            // The fields are written directly, so views bound to USHValue2..USHValue6 are not told
            // about the NaN values.
            _ushvalue3 = double.NaN;
            _ushvalue4 = double.NaN;
            _ushvalue5 = double.NaN;
            _ushvalue6 = double.NaN;

            // No LaserSpectrum notification is raised after this reset.
            _laserspectrum = null;
        }

        #region Spectrum

        /// <summary>
        /// Adds a point only when the list is empty or X is strictly greater than the last X. Equal
        /// or smaller X values are dropped silently, so the list stays strictly ascending in X. The
        /// return value is the point count either way, so a caller cannot tell from it whether the
        /// point was added.
        /// </summary>
        public int Add(int aX, int aY1, int aY2)
        {
            // Example: with points at X 10 and 20, Add(20, 5, 5) is dropped and returns 2, then
            // Add(25, 5, 5) is appended and returns 3.
            if (_spectrumpoints.Count == 0 || aX > _spectrumpoints[_spectrumpoints.Count - 1].X)
            {
                SpectrumPoint p = new SpectrumPoint()
                {
                    X = aX,
                    Y1 = aY1,
                    Y2 = aY2
                };
                // Appending raises CollectionChanged on SpectrumPoints for views bound to it.
                _spectrumpoints.Add(p);
            }

            return _spectrumpoints.Count;
        }

        /// <summary>
        /// Parses one text line. A line of the form "key: value" sets a reading, and both English
        /// and German key names are accepted. A line without a colon and without '#' is read as a
        /// spectrum point. Returns the point count after a point line, otherwise -1.
        /// </summary>
        public int Add(string line)
        {
            // Only the ends of the line are trimmed. The key itself is not, so "Vel :5" gives the
            // key "Vel ", which matches no case and is ignored. A null line throws here.
            line = line.Trim();

            // The colon must come after at least one character, so a line starting with ':' is not
            // treated as a key and falls through to point parsing. There it is dropped unless it
            // splits into two or three fields.
            if (line.IndexOf(":") > 0)
            {
                // The key is everything before the first colon, and the switch below compares it
                // exactly and case-sensitively, so "vel" or "VEL" matches nothing.
                string t = line.Substring(0, line.IndexOf(":"));
                switch (t)
                {
                    case "Vel":
                    case "Geschw":
                        // The value is everything after the first colon, trimmed. Example: "Vel:
                        // 12" passes "12" to StringToInt. A later colon stays in the value, so
                        // "Vel: 1:2" passes "1:2".
                        t = line.Substring(line.IndexOf(":") + 1).Trim();
                        // Values that cannot be parsed become -9999, the same sentinel used for a
                        // reading that was never set.
                        Vel = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(t, -9999);
                        break;
                    case "EmV":
                    case "lEmV":
                        t = line.Substring(line.IndexOf(":") + 1).Trim();
                        EmV = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(t, -9999);
                        break;
                    case "Add":
                    case "Zus":
                        t = line.Substring(line.IndexOf(":") + 1).Trim();
                        Add_ = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(t, -9999);
                        break;
                    case "MCo":
                    case "MKo":
                        t = line.Substring(line.IndexOf(":") + 1).Trim();
                        MCo = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(t, -9999);
                        break;
                    case "Amp":
                    case "Ver":
                        t = line.Substring(line.IndexOf(":") + 1).Trim();
                        Amp = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(t, -9999);
                        break;
                    case "Tbl":
                        t = line.Substring(line.IndexOf(":") + 1).Trim();
                        Tbl = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(t, -9999);
                        break;
                    case "SNR":
                        t = line.Substring(line.IndexOf(":") + 1).Trim();
                        SNR = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(t, -9999);
                        break;
                    case "SCR":
                        t = line.Substring(line.IndexOf(":") + 1).Trim();
                        SCR = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(t, -9999);
                        break;
                    case "NAv":
                        t = line.Substring(line.IndexOf(":") + 1).Trim();
                        NAv = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(t, -9999);
                        break;
                    case "Min":
                    case "NMi":
                        t = line.Substring(line.IndexOf(":") + 1).Trim();
                        // Min and Max fall back to 0, not -9999, to match their field defaults.
                        Min = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(t, 0);
                        break;
                    case "Max":
                        t = line.Substring(line.IndexOf(":") + 1).Trim();
                        Max = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(t, 0);
                        break;
                    case "Dur":
                    case "Dau":
                        t = line.Substring(line.IndexOf(":") + 1).Trim();
                        Dur = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(t, -9999);
                        break;
                    case "Lev":
                        t = line.Substring(line.IndexOf(":") + 1).Trim();
                        Lev = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(t, -9999);
                        break;
                    // Unknown keys are ignored and the line still returns -1.
                    default:
                        // A key line never adds a point, even one with an unknown key.
                        break;
                }
            }
            else
            {
                // Any line holding '#' anywhere is ignored and returns -1, and so is an empty line
                // after trimming, because splitting it gives no fields.
                if(line.IndexOf("#")<0)
                {
                    // Fields are separated by two spaces; a single space does not split them. "10
                    // 20  30" gives X=10, Y1=20, Y2=30. With only two fields, Y2 stays -1.
                    string[] parameter = line.Split(new string[] { "  " }, StringSplitOptions.RemoveEmptyEntries);

                    // One field, or four and more, is ignored. Example: "10  20  30  40" splits
                    // into four fields and returns -1.
                    if (parameter.Length == 2 || parameter.Length == 3)
                    {
                        int aX = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(parameter[0], -1);
                        int aY1 = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(parameter[1], -1);
                        // With only two fields, Y2 is -1, the same value used for an unparsable Y.
                        int aY2 = -1;

                        if (parameter.Length == 3)
                        {
                            aY2 = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(parameter[2], -1);
                        }

                        // An X that cannot be parsed gives -1 and the line is discarded. An
                        // unparsable Y value is kept as -1.
                        if (aX > -1)
                        {
                            // This returns the point count from Add, which is returned even when
                            // Add dropped the point because its X was not above the last X.
                            return Add(aX, aY1, aY2);
                        }
                    }
                }

            }
            // A caller gets -1 for key lines, ignored lines and lines with a bad X, and a count of
            // zero or more only from point lines that reached Add.
            return -1;
        }

        #endregion

        #region Technical Data

        /// <summary>
        /// Decodes a "RAW" diagnostic record made of '|'-separated fixed-width fields. Any line
        /// that does not start with "RAW" is ignored entirely. A recognised line marks this
        /// spectrum as RX30, including records laid out in the RX60 format.
        /// </summary>
        public void TechnicalLine(String line)
        {
            // A null line throws here. The prefix test uses the string overload of StartsWith, so
            // it compares under the current culture rules.
            if (line.StartsWith("RAW"))
            {
                // The type is set before any field is checked, so even a bare "RAW" line marks the
                // spectrum RX30 and raises the SpectrumType notification.
                SpectrumType = SpectrumType.RX30;
                // Only the prefix is cut off. Splitting with RemoveEmptyEntries drops empty
                // fields, so "RAW|a||b" gives two fields and "b" moves to index 1, which shifts
                // every later field.
                line = line.Remove(0, "RAW".Length);

                // Zeilen zerlegen
                string[] technicaldata = line.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

                // Annäherung (1)
                if (technicaldata.Length > 0)
                {
                    // Each sub-field is used only when it has the full width. Characters past the
                    // needed width are ignored, and a field that is too short changes nothing in
                    // its group.
                    string approach1 = technicaldata[0];
                    // The 40 characters hold ten 4-digit values at offsets 0, 4, ... 36. A shorter
                    // field leaves all ten at their previous values.
                    if (approach1.Length >= 40)
                    {
                        // Each value is a fixed 4-character slice. Example: a field starting
                        // "00120034" gives ApproachVelMin from "0012" and ApproachVelMean from
                        // "0034". An unparsable slice becomes -9999.
                        ApproachVelMin = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(approach1.Substring(0, 4), -9999);

                        ApproachVelMean = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(approach1.Substring(4, 4), -9999);

                        ApproachVelMax = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(approach1.Substring(8, 4), -9999);


                        ApproachMax1 = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(approach1.Substring(12, 4), -9999);

                        ApproachSink = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(approach1.Substring(16, 4), -9999);

                        ApproachMax2 = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(approach1.Substring(20, 4), -9999);


                        ApproachMax1Max2 = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(approach1.Substring(24, 4), -9999);


                        ApproachPeakSink = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(approach1.Substring(28, 4), -9999);

                        ApproachSNR = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(approach1.Substring(32, 4), -9999);

                        ApproachPeak = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(approach1.Substring(36, 4), -9999);

                    }
                }

                // Annäherung (2)
                if (technicaldata.Length > 1)
                {
                    // Example: "0305" gives ApproachNumSmooth from "03" and ApproachNetCSR from
                    // "05".
                    string approach2 = technicaldata[1];
                    if (approach2.Length >= 4)
                    {
                        // Two 2-digit values. Characters after the first four are ignored.
                        ApproachNumSmooth = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(approach2.Substring(0, 2), -9999);
                        ApproachNetCSR = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(approach2.Substring(2, 2), -9999);

                    }
                }

                // Abfluss (1)
                if (technicaldata.Length > 2)
                {
                    // Uses the same ten-value layout as the first field, written to the depart
                    // properties.
                    string depart1 = technicaldata[2];
                    if (depart1.Length >= 40)
                    {
                        DepartVelMin = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(depart1.Substring(0, 4), -9999);
                        DepartVelMean = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(depart1.Substring(4, 4), -9999);
                        DepartVelMax = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(depart1.Substring(8, 4), -9999);


                        DepartMax1 = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(depart1.Substring(12, 4), -9999);
                        DepartSink = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(depart1.Substring(16, 4), -9999);
                        DepartMax2 = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(depart1.Substring(20, 4), -9999);


                        DepartMax1Max2 = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(depart1.Substring(24, 4), -9999);


                        DepartPeakSink = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(depart1.Substring(28, 4), -9999);
                        DepartSNR = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(depart1.Substring(32, 4), -9999);
                        DepartPeak = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(depart1.Substring(36, 4), -9999);
                    }
                }

                // Abfluss (2)
                if (technicaldata.Length > 3)
                {
                    // Same two-digit layout as the second field, written to the depart properties.
                    string depart2 = technicaldata[3];
                    if (depart2.Length >= 4)
                    {
                        DepartNumSmooth = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(depart2.Substring(0, 2), -9999);
                        DepartNetCSR = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(depart2.Substring(2, 2), -9999);
                    }
                }

                // Amplitude RMS 
                if (technicaldata.Length > 4)
                {
                    // Two 4-character values: characters 0 to 3 go to AmpRMS1 and characters 4 to
                    // 7 go to AmpRMS2.
                    string amp = technicaldata[4];

                    if (amp.Length >= 8)
                    {
                        AmpRMS1 = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(amp.Substring(0, 4), -9999);
                        AmpRMS2 = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(amp.Substring(4, 4), -9999);
                    }
                }

                // in RX30 ohne MCo
                if (technicaldata.Length < 10)
                {
                    // The field count picks the layout. With up to nine fields, AmpMean, bits,
                    // monitor and MeasValue are at indexes 5 to 8. With ten or more they move up
                    // by one, to 6 to 9. Example: nine fields put MeasValue at index 8, ten fields
                    // put it at index 9.
                    if (technicaldata.Length > 5)
                    {
                        string ampmean = technicaldata[5];

                        if (ampmean.Length >= 4)
                        {
                            AmpMean = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(ampmean.Substring(0, 4), -9999);
                        }
                    }

                    if (technicaldata.Length > 6)
                    {
                        string bit = technicaldata[6];

                        // Bit fields shorter than 16 characters leave all three bit strings
                        // unchanged. Characters after the sixteenth are ignored.
                        if (bit.Length >= 16)
                        {
                            ApproachBit = bit.Substring(0, 4);
                            DepartBit = bit.Substring(4, 4);
                            // Bit fields are kept as text: 4 characters for approach, 4 for depart
                            // and 8 for error.
                            ErrorBit = bit.Substring(8, 8);
                        }
                    }

                    if (technicaldata.Length > 7)
                    {
                        string monitor = technicaldata[7];

                        // Five 2-character values at offsets 0, 2, 4, 6 and 8. Example:
                        // "0102030405" gives ErrorCount from "01" through Monitor2 from "05".
                        if (monitor.Length >= 10)
                        {
                            ErrorCount = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(monitor.Substring(0, 2), -9999);
                            NoiseOfOffset = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(monitor.Substring(2, 2), -9999);
                            Overmodulation = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(monitor.Substring(4, 2), -9999);
                            Monitor1 = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(monitor.Substring(6, 2), -9999);
                            Monitor2 = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(monitor.Substring(8, 2), -9999);
                        }
                    }

                    if (technicaldata.Length > 8)
                    {
                        string measvalue = technicaldata[8];

                        if (measvalue.Length >= 4)
                        {
                            // Only the first four characters are used.
                            MeasValue = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(measvalue.Substring(0, 4), -9999);
                        }
                    }
                }
                else // in RX60 mit MCo
                {
                    // Field 5 is skipped in this layout and is not decoded.
                    if (technicaldata.Length > 6)
                    {
                        // Index 6 here corresponds to index 5 in the shorter layout.
                        string ampmean = technicaldata[6];

                        if (ampmean.Length >= 4)
                        {
                            AmpMean = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(ampmean.Substring(0, 4), -9999);
                        }
                    }


                    // Same 16-character bit layout as the shorter record, one index later.
                    if (technicaldata.Length > 7)
                    {
                        string bit = technicaldata[7];

                        if (bit.Length >= 16)
                        {
                            ApproachBit = bit.Substring(0, 4);
                            DepartBit = bit.Substring(4, 4);
                            ErrorBit = bit.Substring(8, 8);
                        }
                    }

                    if (technicaldata.Length > 8)
                    {
                        string monitor = technicaldata[8];

                        // Same five 2-character monitor values as the shorter record, one index
                        // later.
                        if (monitor.Length >= 10)
                        {
                            // monitor: Blockanzahl (2), Plausibilitätsanzahl (2), Grundrauschanzahl (2), Monitor1 (2), Monitor2 (2)
                            ErrorCount = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(monitor.Substring(0, 2), -9999);
                            NoiseOfOffset = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(monitor.Substring(2, 2), -9999);
                            Overmodulation = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(monitor.Substring(4, 2), -9999);
                            Monitor1 = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(monitor.Substring(6, 2), -9999);
                            Monitor2 = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(monitor.Substring(8, 2), -9999);

                        }
                    }

                    if (technicaldata.Length > 9)
                    {
                        // The tenth field feeds MeasValue. Any fields after it are ignored.
                        string measvalue = technicaldata[9];

                        if (measvalue.Length >= 4)
                        {
                            // MCo
                            MeasValue = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(measvalue.Substring(0, 4), -9999);
                        }
                    }
                }
            }
        }
        #endregion

        #region RX 60

        #region MeasurementItem

        /// <summary>
        /// Replaces all items with copies, so later changes to the source list do not affect this
        /// spectrum. A duplicate ID in the source list throws and leaves the items already copied
        /// in place. This method does not raise the MeasurementItems change notification, only
        /// Velocity and Quality.
        /// </summary>
        internal void AddMeasurement(SchemaMeasurementListObject measurementlist)
        {

            // The old items are dropped before copying, so an empty source list leaves this
            // spectrum with no items. A duplicate ID throws partway through the loop.
            _measurementitems.Clear();

            foreach (MeasurementItem m in measurementlist.MeasurementItems)
            {
                MeasurementItem neu = new MeasurementItem();
                neu.CopyFrom(m);
                // Each copy is keyed by the ID it took from its source item, and the sorted
                // dictionary keeps the items in ID order.
                _measurementitems.Add(neu.ID, neu);
            }

            // Velocity and Quality are raised because their results depend on which IDs are
            // present.
            RaisePropertyChanged(() => Velocity);
            RaisePropertyChanged(() => Quality);
        }

        /// <summary>
        /// Updates an existing item with the same ID in place or stores a copy of the new one. The
        /// caller's object is never stored directly.
        /// </summary>
        internal void AddItem(MeasurementItem measurementitem)
        {
            // Updating in place keeps the stored object, so anything that already holds it sees
            // the new values. An item with a new ID is copied in.
            if(_measurementitems.ContainsKey(measurementitem.ID))
            {
                _measurementitems[measurementitem.ID].CopyFrom(measurementitem);
            }
            else
            {
                MeasurementItem neumi = new MeasurementItem();
                neumi.CopyFrom(measurementitem);
                _measurementitems.Add(neumi.ID, neumi);
            }

            // This makes bound views read MeasurementItems again and receive a fresh collection
            // built from the updated store.
            RaisePropertyChanged(() => MeasurementItems);
            RaisePropertyChanged(() => Velocity);
            RaisePropertyChanged(() => Quality);
        }



        #endregion

        #region USHSpectrumObject
        /// <summary>
        /// Keeps only the first spectrum of each type and never stores Unknown. Returns false when
        /// the spectrum was not added.
        /// </summary>
        public bool AddUSHSpectrum(USHSpectrumObject ushspectrum)
        {
            // A null argument throws when its Type is read. A second spectrum of a type already
            // stored, or one of type None, is rejected and the first one stays.
            if (!_ushspectrumitems.ContainsKey(ushspectrum.Type)  && ushspectrum.Type != USHSpectrumType.None)
            {
                _ushspectrumitems.Add(ushspectrum.Type, ushspectrum);
                return true;
            }

            return false;
        }

        public void AddUSHValue(int value)
        {
            // Values are appended with no check or limit, and no notification is raised beyond the
            // collection's own CollectionChanged. UpdateUSHXAxis has to be called to refresh the
            // display values.
            _ushvalues.Add(value);
        }

        /// <summary>
        /// Rescales the stored echo values at positions 2 to 6 into USHValue2..USHValue6 for
        /// display. It does nothing unless more than eight values have been collected, so the
        /// display values keep their previous content (NaN after Clear) until then.
        /// </summary>
        public void UpdateUSHXAxis()
        {
            // Nine or more values are needed, although only positions 2 to 6 are read. Example:
            // with eight values nothing changes.
            if(_ushvalues.Count>8)
            {
                double factor;

                // skalierung entsprechend der Abbildung nach Unit/FPGA
               
                switch (ConfigObject.Instance.SpectrumUSHXAxisType)
                {
                    case SpectrumXAxisType.Distance:
                        // The distance factor comes from the UnitDistanceList singleton and is
                        // used unchanged.
                        factor = UnitDistanceList.Instance.Factor;
                        break;
                    case SpectrumXAxisType.Time:
                        // Uses the temperature of the first ultrasonic spectrum stored in the
                        // dictionary. With none stored, NaN is passed through and the result
                        // depends on PhysicsHelpers.
                        if(_ushspectrumitems.Count>0)
                        {
                            // The temperature comes from the first stored ultrasonic spectrum in
                            // dictionary enumeration order, whatever its type.
                            factor = PhysicsHelpers.TemperatureToAcousticVelocity(_ushspectrumitems.ElementAt(0).Value.Temperature);
                        }
                        else
                        {
                            factor = PhysicsHelpers.TemperatureToAcousticVelocity(double.NaN);
                        }
                        // Halves the value and scales it by 1E-6. For example, a factor of 343
                        // becomes 343 / 2 * 1E-6 = 0.0001715, so a stored value of 1000 is shown
                        // as 0.1715.
                        factor = factor / 2 * 1E-6;
                        break;
                    default:
                        // Any other axis type falls back to the distance factor.
                        factor = UnitDistanceList.Instance.Factor;
                        break;
                }

                // Eingangswert sit immer Skaliert und wird mit Faktor zurückskaliert

                USHValue2 = _ushvalues[2] * factor;
                // Each assignment multiplies an int by the double factor and raises its own
                // notification, so views update value by value.
                USHValue3 = _ushvalues[3] * factor;
                USHValue4 = _ushvalues[4] * factor;
                USHValue5 = _ushvalues[5] * factor;
                USHValue6 = _ushvalues[6] * factor;

            }

        }

        #endregion

        #region SNCC
        /// <summary>
        /// Replaces any previous laser spectrum and resets the timestamp directly, without raising
        /// a DateTime change notification. Always returns true.
        /// </summary>
        public bool AddLaserSpectrum(LaserSpectrumObject laserspectrum)
        {
            // The new object replaces the old one with no null check, so passing null removes the
            // laser spectrum. No LaserSpectrum notification is raised.
            _laserspectrum = laserspectrum;

            // The timestamp is set to the local time at the moment of adding, and the previous
            // value is lost.
            _datetime = DateTime.Now;

            return true;
        }
        #endregion

        #endregion

        #endregion

    }
}
