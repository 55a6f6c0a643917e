/*
 * Condenses per-spectrum radar assessment results into summary velocity statistics, water level,
 * direction ratio and signal-to-noise ratio, exposed as change-notifying properties. Calculate
 * takes the measured spectra from a RadarAssessmentObject. With SpectraCount 1 it wraps each
 * spectrum in its own RadarAssessmentSpectrumObject, reusing objects kept from earlier runs.
 * Otherwise it rebuilds the set, stacking SpectraCount active spectra for each start key. Each
 * spectrum object computes its own velocity, level and direction ratio, and the summary is formed
 * from those plus the SNR of the source spectra. SpectraCount, MeasurementDuration,
 * ViewingDirection and the velocity unit must be set before Calculate, because it copies them into
 * every spectrum object it builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Base.Model.Config;
using Commander.Core.Communication.Helpers.RadarAssessment.Spectrum;
using Commander.Core.Communication.Models;
using Commander.Core.Lng;
using Commander.Core.Schema;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants;
using Commander.Core.Schema.Helper.Spectrum;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Maths;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Communication.Helpers.RadarAssessment.Results
{
    public class RadarAssessmentResultObject : MvxNotifyPropertyChanged
    {
        #region unittypes

        /// <summary>
        /// Velocity unit passed to every StackBase and StackSpectra call in Calculate; set by the
        /// constructor and by the write-only UnitTypeVelocity.
        /// </summary>
        private UnitTypes _unittypevelocity;

        private UnitTypes _unittypelevel;

        #endregion

        #region spectraitems

        /// <summary>
        /// Keyed by source spectrum key. With SpectraCount 1, entries survive between calls and are
        /// reused; otherwise the dictionary is cleared and refilled on each call.
        /// </summary>
        private readonly Dictionary<int, RadarAssessmentSpectrumObject> _spectrumitems;

        public Dictionary<int, RadarAssessmentSpectrumObject> SpectrumItems => _spectrumitems;

        #endregion

        #region resultcount

        private int _resultcount;

        /// <summary>
        /// Number of active spectrum objects in the last Calculate, counted before NaN velocities
        /// are removed, so it can exceed the number of values behind Mean.
        /// </summary>
        public int ResultCount
        {
            get { return _resultcount; }
            set
            {
                _resultcount = value;
            }
        }

        #endregion

        #region mean

        private double _mean = double.NaN;

        /// <summary>
        /// mean output velocity
        /// </summary>
        public double Mean
        {
            get { return _mean; }
            set
            {
                // NaN never compares equal, so assigning NaN while Mean is already NaN still
                // raises PropertyChanged; the same holds for the other setters here.
                if (_mean != value)
                {
                    _mean = value;
                    RaisePropertyChanged(() => Mean);
                }
            }
        }

        #endregion

        #region minimum

        /// <summary>
        /// Written only by Calculate through the field, so unlike Mean no PropertyChanged is raised
        /// for it; the same applies to Maximum.
        /// </summary>
        private double _minimum = double.NaN;

        /// <summary>
        /// mean output  minimum
        /// </summary>
        public double Minimum => _minimum;

        #endregion

        #region maximum

        private double _maximum = double.NaN;

        /// <summary>
        /// mean output velocity maximum
        /// </summary>
        public double Maximum => _maximum;

        #endregion

        #region standard deviation

        private double _standarddeviation = double.NaN;

        /// <summary>
        /// mean output velocity standard deviation
        /// </summary>
        public double StandardDeviation
        {
            get { return _standarddeviation; }
            set
            {
                if (_standarddeviation != value)
                {
                    _standarddeviation = value;
                    RaisePropertyChanged(() => StandardDeviation);
                }
            }
        }

        #endregion

        #region coefficients of variation

        private double _coefficientvariation = double.NaN;

        /// <summary>
        /// coefficients of variation
        /// </summary>
        public double CoefficientVariation
        {
            get { return _coefficientvariation; }
            set
            {
                if (_coefficientvariation != value)
                {
                    _coefficientvariation = value;
                    RaisePropertyChanged(() => CoefficientVariation);
                }
            }
        }

        #endregion

        #region spectra

        /// <summary>
        /// Number of source spectra stacked into each result spectrum; the value 1 switches
        /// Calculate to the one-to-one path.
        /// </summary>
        private int _spectracount = 1;

        public int SpectraCount
        {
            get { return _spectracount; }
            set
            {
                if (_spectracount != value)
                {
                    _spectracount = value;
                    RaisePropertyChanged(() => SpectraCount);
                }
            }
        }

        #endregion

        #region measurement duration

        /// <summary>
        /// Copied into each spectrum object by Calculate; defaults to 20.
        /// </summary>
        private int _measurementduration = 20;

        /// <summary>
        /// dauer Messung
        /// </summary>
        public int MeasurementDuration
        {
            get { return _measurementduration; }
            set
            {
                if (_measurementduration != value)
                {
                    _measurementduration = value;
                    RaisePropertyChanged(() => MeasurementDuration);
                }
            }
        }

        #endregion

        #region viewing direction

        /// <summary>
        /// Copied into each spectrum object, where it later decides whether the approach or the
        /// depart SNR of a spectrum is used.
        /// </summary>
        public RadarVelocityParameterViewingDirection ViewingDirection { get; set; } = RadarVelocityParameterViewingDirection.Upstream;

        #endregion

        #region level

        /// <summary>
        /// Level, DirectionRatio and SNR are created once in the constructor and recalculated in
        /// place, so references held by bindings stay the same objects.
        /// </summary>
        private readonly RadarAssessmentResultParam _level;

        public RadarAssessmentResultParam Level => _level;

        #endregion

        #region direction

        private readonly RadarAssessmentResultParam _directionratio;

        public RadarAssessmentResultParam DirectionRatio => _directionratio;

        #endregion

        #region snr

        private readonly RadarAssessmentResultParam _snr;

        public RadarAssessmentResultParam SNR => _snr;

        #endregion

        #region indexer

        /// <summary>
        /// returns language-dependent text for key
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string this[string index] => LanguageMng.Instance.GetString(index);

        #endregion

        #region config

        /// <summary>
        /// access to config
        /// </summary>
        public ConfigObject Config => ConfigObject.Instance;

        #endregion

        #region constructor

        /// <summary>
        /// The level unit is not set here; it is only assigned through UnitTypeLevel.
        /// </summary>
        public RadarAssessmentResultObject(UnitTypes unittypevelocity)
        {
            _unittypevelocity = unittypevelocity;
            _spectrumitems = new Dictionary<int, RadarAssessmentSpectrumObject>();
            _level = new RadarAssessmentResultParam();
            _directionratio = new RadarAssessmentResultParam();
            _snr = new RadarAssessmentResultParam();
        }

        #endregion

        #region public

        /// <summary>
        /// Write-only; a new unit takes effect at the next Calculate.
        /// </summary>
        public UnitTypes UnitTypeVelocity
        {
            set { _unittypevelocity = value; }
        }

        public UnitTypes UnitTypeLevel
        {
            set { _unittypelevel = value; }
        }

        #endregion

        #region internal

        /// <summary>
        /// calculate result
        /// </summary>
        internal void Calculate(RadarAssessmentObject radarassessment, List<int> fullpoints, Dictionary<int, bool> activelist, int indexcorrection)
        {
            // One-to-one path: each source spectrum maps to a spectrum object under the same key.
            // An existing object is reused, so its Active state carries over.
            if (_spectracount == 1)
            {
                foreach (var key in radarassessment.SpectrumItems)
                {
                    RadarAssessmentSpectrumObject spectrum = null;
                    if (_spectrumitems.ContainsKey(key.Key))
                    {
                        spectrum = _spectrumitems[key.Key];
                        // The handler is removed before restacking and added again further down,
                        // so a reused object never holds it twice.
                        spectrum.OnActiveChanging -= radarassessment.SpectrumActiveChanged;
                        // Existing objects receive the index correction; newly created ones below
                        // are built without it.
                        RadarAssessmentResultHelpers.StackBase(spectrum, fullpoints, radarassessment.SpectrumItems[key.Key], _unittypevelocity, indexcorrection);
                    }
                    else
                    {
                        spectrum = RadarAssessmentResultHelpers.StackBase(null, fullpoints, radarassessment.SpectrumItems[key.Key], _unittypevelocity);
                        // A new object takes its Active state from activelist when that key is
                        // present; otherwise whatever StackBase set remains.
                        if (activelist.ContainsKey(key.Key))
                        {
                            // übernehmen
                            spectrum.Active = activelist[key.Key];
                        }
                        _spectrumitems.Add(key.Key, spectrum);
                    }
                    // Spektren einmal
                    RadarAssessmentResultHelpers.StackSpectra(spectrum, radarassessment.SpectrumItems[key.Key], fullpoints, _unittypevelocity);

                    // properties
                    spectrum.BasePointsCount = radarassessment.SpectrumItems[key.Key].SpectrumPoints.Count;
                    spectrum.MeanAmplification = radarassessment.SpectrumItems[key.Key].AmpMean;
                    spectrum.Index = key.Key;
                    spectrum.SpectraCount = _spectracount;
                    spectrum.MeasurementDuration = _measurementduration;
                    spectrum.ViewingDirection = ViewingDirection;

                    spectrum.OnActiveChanging += radarassessment.SpectrumActiveChanged;
                    // calculate
                    spectrum.Calculate();
                    // if deactivated, deactivate velocity
                    if (!spectrum.IsEnabled)
                    {
                        // A spectrum that its own calculation marks as not enabled is forced
                        // inactive, so its velocity drops out of the statistics below.
                        spectrum.Active = false;
                    }
                }
            }
            else
            {
                // Stacked results are never reused; the dictionary is rebuilt from scratch on
                // every call with SpectraCount above 1.
                _spectrumitems.Clear();
                foreach (var key in radarassessment.SpectrumItems)
                {
                    // Only start keys that leave room for SpectraCount spectra and appear in
                    // activelist are considered; with 10 spectra and SpectraCount 4, keys 0 to 6
                    // pass. Keys from the start key onward are read as consecutive integers in
                    // activelist.
                    if (radarassessment.SpectrumItems.Count >= key.Key + _spectracount && activelist.ContainsKey(key.Key))
                    {
                        // Achtung, das löst bei jedem Spektrum eine Property-Änderung aus, auch wenn nicht alle genutzt werden!!!
                        var spectrum = RadarAssessmentResultHelpers.StackBase(null, fullpoints, radarassessment.SpectrumItems[key.Key], _unittypevelocity);
                        // ergebnis
                        bool calculate = true;
                        // A start key marked inactive produces no result.
                        if (activelist[key.Key])
                        {
                            // four counts the spectra actually stacked. Inactive ones are skipped,
                            // so the window can reach further than SpectraCount keys.
                            int four = 0;
                            int sum = 0;
                            for (int n = 0; n < activelist.Count; n++)
                            {
                                // If the end of activelist is reached before enough active spectra
                                // are found, this start key is discarded. Example: Count 10, start
                                // key 5, SpectraCount 4, keys 6 and 8 inactive. Keys 5, 7 and 9
                                // are stacked, then 5 + 5 = 10 ends the loop with calculate false.
                                if ((key.Key + n) == activelist.Count)
                                {
                                    // fehler
                                    calculate = false;
                                    break;
                                }
                                if (activelist[key.Key + n])
                                {
                                    // spectrum stacking
                                    RadarAssessmentResultHelpers.StackSpectra(spectrum, radarassessment.SpectrumItems[key.Key + n], fullpoints, _unittypevelocity);
                                    // sum is an int, so the mean amplification computed after the
                                    // loop uses integer division: amplitudes summing to 10 with
                                    // SpectraCount 4 give 2.
                                    sum += radarassessment.SpectrumItems[key.Key + n].AmpMean;
                                    four++;
                                }
                                if (four == SpectraCount)
                                {
                                    // genug spektren
                                    break;
                                }
                            }
                            // mittlere Amplitude bestimmen
                            spectrum.MeanAmplification = sum / SpectraCount;
                        }
                        else
                        {
                            calculate = false;
                        }
                        // Index is set to the number of results already added, so indexes run 0,
                        // 1, 2 without gaps even when start keys are skipped; the dictionary key
                        // stays the start key.
                        if (calculate)
                        {
                            // properties
                            spectrum.Index = _spectrumitems.Count;
                            spectrum.SpectraCount = _spectracount;
                            spectrum.MeasurementDuration = _measurementduration;
                            spectrum.ViewingDirection = ViewingDirection;
                            // calculate
                            spectrum.Calculate();
                            _spectrumitems.Add(key.Key, spectrum);
                        }
                    }
                }
            }

            // result

            // velocity
            var values = SpectrumItems.Where(item => item.Value.Active).Select(item => item.Value.Velocity).ToList();
            // Only velocities of active spectra are used; NaN entries count toward ResultCount but
            // are removed before the statistics.
            ResultCount = values.Count;
            values.RemoveAll(velocity => double.IsNaN(velocity));
            if (values.Count > 0)
            {
                // The coefficient of variation is the standard deviation as a percentage of the
                // mean: mean 1.2 and deviation 0.06 give 5.0. A zero mean yields an infinite or
                // NaN value.
                Mean = MathsStatisticsHelpers.Mean(values);
                _minimum = values.Min();
                _maximum = values.Max();
                StandardDeviation = MathsStatisticsHelpers.StandardDeviation(values);
                // cv in %
                CoefficientVariation = (StandardDeviation / Mean) * 100.0;
            }
            else
            {
                // With no usable velocity, all five statistics become NaN.
                Mean = double.NaN;
                _minimum = double.NaN;
                _maximum = double.NaN;
                StandardDeviation = double.NaN;
                CoefficientVariation = double.NaN;
            }

            // level
            _level.Calculate(SpectrumItems.Select(item => item.Value.Level).ToList());

            // Like the level above, the direction ratio uses every spectrum object, active or not.
            // Its mean, minimum and maximum are then scaled to percent, so 0.85 becomes 85, and
            // these setter calls raise the notifications that the param's own Calculate does not.
            _directionratio.Calculate(SpectrumItems.Select(item => item.Value.DirectionRatio).ToList());
            _directionratio.Mean *= 100.0;
            _directionratio.Minimum *= 100.0;
            _directionratio.Maximum *= 100.0;

            // snr
            var snrs = new List<double>();
            // SNR comes from the source spectra, but only for keys that have a spectrum object; on
            // the stacked path that is just the start key of each accepted stack.
            foreach (var item in radarassessment.SpectrumItems)
            {
                if (_spectrumitems.ContainsKey(item.Key))
                {
                    double snr = double.NaN;
                    // The direction stored on each spectrum object selects the depart SNR for
                    // Downstream and the approach SNR for Upstream; any other direction leaves
                    // NaN.
                    switch (_spectrumitems[item.Key].ViewingDirection)
                    {
                        case RadarVelocityParameterViewingDirection.Downstream:
                            snr = item.Value.DepartSNR;
                            break;
                        case RadarVelocityParameterViewingDirection.Upstream:
                            snr = item.Value.ApproachSNR;
                            break;
                    }
                    // NaN and negative SNR values are dropped before the statistics.
                    if (!double.IsNaN(snr) && snr >= 0)
                    {
                        snrs.Add(snr);
                    }
                }
            }
            _snr.Calculate(snrs);
        }

        #endregion
    }
}
