using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.TQ;
using MvvmCross.ViewModels;
 
namespace Commander.Core.Base.Model.Config
{
  /// <summary>
  /// Base object holding Configuration information
  /// </summary>
  /// <seealso cref="MvxNotifyPropertyChanged" />
  public sealed partial class ConfigObject : MvxNotifyPropertyChanged
  {
    #region Measurement

    /// <summary>
    /// Gets or sets the measurement fluorescence tracer amount.
    /// </summary>
    /// <value>
    /// The measurement fluorescence tracer amount.
    /// </value>
    public double MeasurementFluorescenceTracerAmount
    {
      get => _measurementfluorescencetraceramount;
      set
      {
        _measurementfluorescencetraceramount = value;
        // The setters in this class that have no equality guard raise PropertyChanged on every
        // assignment, including one with the same value, and they do no range checks.
        RaisePropertyChanged(() => MeasurementFluorescenceTracerAmount);
      }
    }

    /// <summary>
    /// Gets or sets the measurement conductivity injection rate in µl/s.
    /// </summary>
    /// <value>
    /// The measurement conductivity injection rate in µl/s.
    /// </value>
    public double MeasurementConductivityInjectionRate
    {
      get => _measurementconductivityinjectionrate;
      set
      {
        _measurementconductivityinjectionrate = value;
        RaisePropertyChanged(() => MeasurementConductivityInjectionRate);
      }
    }

    /// <summary>
    /// Gets or sets the measurement fluorescence injection rate in µl/s.
    /// </summary>
    /// <value>
    /// The measurement fluorescence injection rate in µl/s.
    /// </value>
    public double MeasurementFluorescenceInjectionRate
    {
      get => _measurementfluorescenceinjectionrate;
      set
      {
        _measurementfluorescenceinjectionrate = value;
        RaisePropertyChanged(() => MeasurementFluorescenceInjectionRate);
      }
    }

    /// <summary>
    /// Gets or sets the measurement operator fillin out protocol.
    /// </summary>
    /// <value>
    /// The measurement operator fillin out protocol.
    /// </value>
    public string MeasurementOperator
    {
      get => _measurementoperator;
      set
      {
        // This setter raises no change notification. A bound view shows a new operator only when
        // it reads the property again.
        _measurementoperator = value;
      }
    }

    /// <summary>
    /// Gets or sets the measurement plot time range fixed.
    /// </summary>
    /// <value>
    /// The measurement plot time range fixed.
    /// </value>
    public bool MeasurementPlotTimeRangeFixed
    {
      get => _measurementplottimerangefixed;
      set
      {
        // The guard skips both the session update and the notification when the value is
        // unchanged. This avoids repeated writes to the shared session.
        if (_measurementplottimerangefixed != value)
        {
          _measurementplottimerangefixed = value;
          // The session flag is kept in step before listeners are notified, so any handler of the
          // change already sees the same FixedRange value in ConfigSession.
          ConfigSession.Instance.FixedRange = value;
          RaisePropertyChanged(() => MeasurementPlotTimeRangeFixed);
        }
      }
    }

    /// <summary>
    /// Gets or sets the measurement plot time range in sec.
    /// </summary>
    /// <value>
    /// The measurement plot time range in sec.
    /// </value>
    public int MeasurementPlotTimeRange
    {
      get => _measurementplottimerange;
      set
      {
        // The value is stored first and then clamped in place, so the field never stays outside
        // the limits once the setter returns.
        _measurementplottimerange = value;

        // The range is clamped to the configured limits. For example, with a minimum of 10 and a
        // maximum of 3600, setting 5 stores 10 and setting 7200 stores 3600.
        if (_measurementplottimerange < ConfigConstants.CONFIG_MIN_PLOT_TIMERANGE)
        {
          _measurementplottimerange = ConfigConstants.CONFIG_MIN_PLOT_TIMERANGE;
        }
        else if (_measurementplottimerange > ConfigConstants.CONFIG_MAX_PLOT_TIMERANGE)
        {
          _measurementplottimerange = ConfigConstants.CONFIG_MAX_PLOT_TIMERANGE;
        }

        // This is raised on every assignment, even when the value is unchanged or was clamped. A
        // bound editor therefore reads back the clamped value rather than what was typed.
        RaisePropertyChanged(() => MeasurementPlotTimeRange);
      }
    }

    /// <summary>
    /// Gets the measurement backup interval in sec.
    /// </summary>
    /// <value>
    /// The measurement backup interval in sec.
    /// </value>
    public int MeasurementBackupInterval => _measurementbackupinterval;

    /// <summary>
    /// Gets or sets a value indicating whether [measurement calibration range].
    /// </summary>
    /// <value>
    /// <c>true</c> if [measurement calibration range]; otherwise, <c>false</c>.
    /// </value>
    public bool MeasurementCalibrationRange
    {
      get => _measurementcalibrationrange;
      set
      {
        _measurementcalibrationrange = value;
        RaisePropertyChanged(() => MeasurementCalibrationRange);
      }
    }

    /// <summary>
    /// Gets or sets the type of the measurement base calculation.
    /// </summary>
    /// <value>
    /// The type of the measurement base calculation.
    /// </value>
    public TQMeasurementCalculationTypes MeasurementBaseCalculationType
    {
      get => _measurementbasecalculationtype;
      set
      {
        _measurementbasecalculationtype = value;
        RaisePropertyChanged(() => MeasurementBaseCalculationType);
      }
    }

    /// <summary>
    /// Gets or sets the size of queue for median base calculation.
    /// </summary>
    /// <value>
    /// The size of the queue for median base calculation.
    /// </value>
    public int MeasurementBaseCalculationMedianRange
    {
      get => _measurementbasecalculationmedianrange;
      set
      {
        _measurementbasecalculationmedianrange = value;
        // No bounds are enforced here. Zero or negative queue sizes are stored as given.
        RaisePropertyChanged(() => MeasurementBaseCalculationMedianRange);
      }
    }

    /// <summary>
    /// Gets or sets the type of the constant rate offset calculation.
    /// </summary>
    /// <value>
    /// The type of the constant rate offset calculation.
    /// </value>
    public TQMeasurementCalculationTypes MeasurementConstantRateOffsetCalculationType
    {
      get => _measurementconstantrateoffsetcalculationtype;
      set
      {
        _measurementconstantrateoffsetcalculationtype = value;
        RaisePropertyChanged(() => MeasurementConstantRateOffsetCalculationType);
      }
    }

    /// <summary>
    /// Gets or sets the size of queue for constant rate offset calculation.
    /// </summary>
    /// <value>
    /// The size of the queue for constant rate offset calculation.
    /// </value>
    public int MeasurementConstantRateOffsetCalculationQueueSize
    {
      get => _measurementconstantrateoffsetcalculationqueuesize;
      set
      {
        _measurementconstantrateoffsetcalculationqueuesize = value;
        // No bounds are enforced here. Zero or negative queue sizes are stored as given.
        RaisePropertyChanged(() => MeasurementConstantRateOffsetCalculationQueueSize);
      }
    }

    /// <summary>
    /// Gets or sets the increase factor for constant rate offset calculation.
    /// </summary>
    /// <value>
    /// The increase factor for constant rate offset calculation.
    /// </value>
    public double MeasurementConstantRateOffsetCalculationIncreaseRatio
    {
      get => _measurementconstantrateoffsetcalculationincreaseratio;
      set
      {
        _measurementconstantrateoffsetcalculationincreaseratio = value;
        RaisePropertyChanged(() => MeasurementConstantRateOffsetCalculationIncreaseRatio);
      }
    }

    /// <summary>
    /// Gets or sets the measurement constant rate offset calculation regression limit conductivity.
    /// </summary>
    /// <value>
    /// The measurement constant rate offset calculation regression limit conductivity.
    /// </value>
    public double MeasurementConstantRateOffsetCalculationRegressionLimitConductivity
    {
      get => _measurementconstantrateoffsetcalculationregressionlimitconductivity;
      set
      {
        _measurementconstantrateoffsetcalculationregressionlimitconductivity = value;
        RaisePropertyChanged(() => MeasurementConstantRateOffsetCalculationRegressionLimitConductivity);
      }
    }

    /// <summary>
    /// Gets or sets the measurement constant rate offset calculation regression limit fluorescence.
    /// </summary>
    /// <value>
    /// The measurement constant rate offset calculation regression limit fluorescence.
    /// </value>
    public double MeasurementConstantRateOffsetCalculationRegressionLimitFluorescence
    {
      get => _measurementconstantrateoffsetcalculationregressionlimitfluorescence;
      set
      {
        _measurementconstantrateoffsetcalculationregressionlimitfluorescence = value;
        RaisePropertyChanged(() => MeasurementConstantRateOffsetCalculationRegressionLimitFluorescence);
      }
    }

    /// <summary>
    /// Gets or sets the measurement conductivity maximum.
    /// </summary>
    /// <value>
    /// The measurement conductivity maximum.
    /// </value>
    public double MeasurementConductivityMaximum
    {
      get => _measurementconductivitymaximum;
      set
      {
        _measurementconductivitymaximum = value;
        RaisePropertyChanged(() => MeasurementConductivityMaximum);
      }
    }

    /// <summary>
    /// Gets or sets the measurement fluorescence maximum.
    /// </summary>
    /// <value>
    /// The measurement fluorescence maximum.
    /// </value>
    public double MeasurementFluorescenceMaximum
    {
      get => _measurementfluorescencemaximum;
      set
      {
        _measurementfluorescencemaximum = value;
        RaisePropertyChanged(() => MeasurementFluorescenceMaximum);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [measurement show information].
    /// </summary>
    /// <value>
    /// <c>true</c> if [measurement show information]; otherwise, <c>false</c>.
    /// </value>
    public bool MeasurementShowInformation
    {
      get => _measurementshowinformation;
      set
      {
        _measurementshowinformation = value;
        RaisePropertyChanged(() => MeasurementShowInformation);
      }
    }

    /// <summary>
    /// Gets or sets the gap interpolation mode.
    /// </summary>
    /// <value>
    /// The gap interpolation mode.
    /// </value>
    public TQMeasurementGapModes MeasurementGapMode
    {
      get => _measurementgapmode;
      set
      {
        _measurementgapmode = value;
        RaisePropertyChanged(() => MeasurementGapMode);
      }
    }

    /// <summary>
    /// Gets or sets the limit for gap interpolation.
    /// </summary>
    /// <value>
    /// The limit for gap interpolation.
    /// </value>
    public int MeasurementGapLimit
    {
      get => _measurementgaplimit;
      set
      {
        // The limit is stored as given, with no range check.
        _measurementgaplimit = value;
        RaisePropertyChanged(() => MeasurementGapLimit);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [measurement fluorescence temperature correction].
    /// </summary>
    /// <value>
    /// <c>true</c> if [measurement fluorescence temperature correction]; otherwise, <c>false</c>.
    /// </value>
    public bool MeasurementFluorescenceTemperatureCorrection
    {
      get => _measurementfluorescencetemperaturcorrection;
      set
      {
        _measurementfluorescencetemperaturcorrection = value;
        RaisePropertyChanged(() => MeasurementFluorescenceTemperatureCorrection);
      }
    }
    #endregion

    #region CalibrationAssistant

    /// <summary>
    /// Gets or sets the waiting time in calibration assistant.
    /// </summary>
    /// <value>
    /// The waiting time in calibration assistant.
    /// </value>
    public int CalibrationAssistantWaitingDuration
    {
      get => _calibrationassistantwaitingduration;
      set
      {
        _calibrationassistantwaitingduration = value;
        RaisePropertyChanged(() => CalibrationAssistantWaitingDuration);
      }
    }

    /// <summary>
    /// Gets or sets the mixing time in calibration assistant.
    /// </summary>
    /// <value>
    /// The mixing time in calibration assistant.
    /// </value>
    public int CalibrationAssistantMixingDuration
    {
      get => _calibrationassistantmixingduration;
      set
      {
        _calibrationassistantmixingduration = value;
        RaisePropertyChanged(() => CalibrationAssistantMixingDuration);
      }
    }
    #endregion

    #region Calibration

    /// <summary>
    /// Gets or sets the type of the calibration calculation.
    /// </summary>
    /// <value>
    /// The type of the calibration calculation.
    /// </value>
    public TQCalibrationCalculationTypes CalibrationCalculationType
    {
      get => _calibrationcalculationtype;
      set
      {
        _calibrationcalculationtype = value;
        RaisePropertyChanged(() => CalibrationCalculationType);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [usage of calibration points].
    /// </summary>
    /// <value>
    /// <c>true</c> if [usage of calibration points]; otherwise, <c>false</c>.
    /// </value>
    public bool CalibrationCalculationUsedPoints
    {
      get => _calibrationcalculationusedpoints;
      set
      {
        _calibrationcalculationusedpoints = value;
        RaisePropertyChanged(() => CalibrationCalculationUsedPoints);
      }
    }

    /// <summary>
    /// Gets or sets the calibration minimum additions number.
    /// </summary>
    /// <value>
    /// The calibration minimum additions number.
    /// </value>
    public int CalibrationMinimumAdditionsNumber
    {
      get => _calibrationminimumadditionsnumber;
      set
      {
        // This is stored without validation. Consumers must cope with zero or negative values.
        _calibrationminimumadditionsnumber = value;
        RaisePropertyChanged(() => CalibrationMinimumAdditionsNumber);
      }
    }

    /// <summary>
    /// Gets the calibration minimum points number.
    /// </summary>
    /// <value>
    /// The calibration minimum points number.
    /// used for cyclically evaluation
    /// </value>
    public int CalibrationCalculationUsedPointsMinNumber => _calibrationcalculationusedpointsminnumber;

    /// <summary>
    /// Gets or sets a value indicating whether [calibration keep display type].
    /// </summary>
    /// <value>
    /// <c>true</c> if [calibration keep display type]; otherwise, <c>false</c>.
    /// </value>
    public bool CalibrationKeepDisplayType
    {
      get => _calibrationkeepdisplaytype;
      set
      {
        _calibrationkeepdisplaytype = value;
        RaisePropertyChanged(() => CalibrationKeepDisplayType);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [draw linear regression] is checked.
    /// </summary>
    /// <value>
    /// <c>true</c> if [draw linear regression] is checked; otherwise, <c>false</c>.
    /// </value>
    public bool CalibrationLinesRegression
    {
      get => _calibrationlinesregression;
      set
      {
        _calibrationlinesregression = value;
        RaisePropertyChanged(() => CalibrationLinesRegression);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [draw measurement area] is checked.
    /// </summary>
    /// <value>
    /// <c>true</c> if [draw measurement area] is checked; otherwise, <c>false</c>.
    /// </value>
    public bool CalibrationMeasurementRange
    {
      get => _calibrationmeasurementrange;
      set
      {
        _calibrationmeasurementrange = value;
        RaisePropertyChanged(() => CalibrationMeasurementRange);
      }
    }

    ///  <summary>
    ///  Gets or sets a value indicating whether [show column Additions] is checked.
    ///  </summary>
    ///  <value>
    ///    <c>true</c> if [show column Additions] is checked; otherwise, <c>false</c>.
    ///</value>
    public bool CalibrationColumnsAddition
    {
      get => _CalibrationColumnsAddition;
      set
      {
        _CalibrationColumnsAddition = value;
        RaisePropertyChanged(() => CalibrationColumnsAddition);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show column volume] is checked.
    /// </summary>
    /// <value>
    /// <c>true</c> if [show column volume] is checked; otherwise, <c>false</c>.
    /// </value>
    public bool CalibrationColumnsVolume
    {
      get => _calibrationcolumnsvolume;
      set
      {
        _calibrationcolumnsvolume = value;
        RaisePropertyChanged(() => CalibrationColumnsVolume);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show column concentration] is checked.
    /// </summary>
    /// <value>
    /// <c>true</c> if [show column concentration] is checked; otherwise, <c>false</c>.
    /// </value>
    public bool CalibrationColumnsConcentration
    {
      get => _calibrationcolumnsconcentration;
      set
      {
        _calibrationcolumnsconcentration = value;
        RaisePropertyChanged(() => CalibrationColumnsConcentration);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show column activity] is checked.
    /// </summary>
    /// <value>
    /// <c>true</c> if [show column activity] is checked; otherwise, <c>false</c>.
    /// </value>
    public bool CalibrationColumnsActivity
    {
      get
      {
        // The activity column is shown only when the session allows editing calibrations.
        // Otherwise the getter returns false, whatever was stored.
        if (ConfigSession.Instance.ModuleTracerEditCalibration)
        {
          // The program mode decides the next check. Data mode shows the stored choice. Tracer
          // mode also needs TQCalibrationEdit in the session. Any other mode falls through to
          // false.
          switch (_programmode)
          {
            case ProgramMode.Data:
              return _calibrationcolumnsactivity;
            case ProgramMode.Tracer:
              // In Tracer mode both session flags must be set. If TQCalibrationEdit is off, the
              // switch breaks out and the getter returns false.
              if (ConfigSession.Instance.TQCalibrationEdit)
                return (_calibrationcolumnsactivity);
              break;
          }
        }

        // Reached when the module flag is off, when Tracer mode lacks calibration editing, or when
        // the mode is any other value.
        return (false);
      }
      set
      {
        // The user's choice is kept even while the getter hides the column. It reappears once the
        // session flags and mode allow it again.
        _calibrationcolumnsactivity = value;
        // The notification is raised only by this setter. Changes to the session flags or to
        // _programmode do not raise it, so bound views see the new result only after this property
        // is set again or re-read.
        RaisePropertyChanged(() => CalibrationColumnsActivity);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show column delta] is checked.
    /// </summary>
    /// <value>
    /// <c>true</c> if [show column delta] is checked; otherwise, <c>false</c>.
    /// </value>
    public bool CalibrationColumnsDelta
    {
      get => _calibrationcolumnsdelta;
      set
      {
        _calibrationcolumnsdelta = value;
        RaisePropertyChanged(() => CalibrationColumnsDelta);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show column deviation] is checked.
    /// </summary>
    /// <value>
    /// <c>true</c> if [show column deviation] is checked; otherwise, <c>false</c>.
    /// </value>
    public bool CalibrationColumnsDeviation
    {
      get => _calibrationcolumnsdeviation;
      set
      {
        _calibrationcolumnsdeviation = value;
        RaisePropertyChanged(() => CalibrationColumnsDeviation);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show column coefficient] is checked.
    /// </summary>
    /// <value>
    /// <c>true</c> if [show column coefficient] is checked; otherwise, <c>false</c>.
    /// </value>
    public bool CalibrationColumnsCoefficient
    {
      get => _calibrationcolumnscoefficient;
      set
      {
        _calibrationcolumnscoefficient = value;
        RaisePropertyChanged(() => CalibrationColumnsCoefficient);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show column correlation factor] is checked.
    /// </summary>
    /// <value>
    /// <c>true</c> if [show column correlation factor] is checked; otherwise, <c>false</c>.
    /// </value>
    public bool CalibrationColumnsCorrelation
    {
      get => _calibrationcolumnscorrelation;
      set
      {
        _calibrationcolumnscorrelation = value;
        RaisePropertyChanged(() => CalibrationColumnsCorrelation);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show column temperature] is checked.
    /// </summary>
    /// <value>
    /// <c>true</c> if [show column temperature] is checked; otherwise, <c>false</c>.
    /// </value>
    public bool CalibrationColumnsTemperature
    {
      get => _calibrationcolumnstemperature;
      set
      {
        _calibrationcolumnstemperature = value;
        RaisePropertyChanged(() => CalibrationColumnsTemperature);
      }
    }

    /// <summary>
    /// Gets or sets the calibration conductivity initial volume in ml.
    /// </summary>
    /// <value>
    /// The calibration conductivity initial volume in ml.
    /// </value>
    public double CalibrationConductivityInitialVolume
    {
      get => _calibrationconductivityinitialvolume;
      set
      {
        _calibrationconductivityinitialvolume = value;
        RaisePropertyChanged(() => CalibrationConductivityInitialVolume);
      }
    }

    /// <summary>
    /// Gets or sets the calibration conductivity addition volume in ml.
    /// </summary>
    /// <value>
    /// The calibration conductivity addition volume in ml.
    /// </value>
    public double CalibrationConductivityAdditionVolume
    {
      get => _calibrationconductivityadditionvolume;
      set
      {
        _calibrationconductivityadditionvolume = value;
        RaisePropertyChanged(() => CalibrationConductivityAdditionVolume);
      }
    }

    /// <summary>
    /// Gets or sets the calibration conductivity addition concentration in S/cm.
    /// </summary>
    /// <value>
    /// The calibration conductivity addition concentration in S/cm.
    /// </value>
    public double CalibrationConductivityAdditionConcentration
    {
      get => _calibrationconductivityadditionconcentration;
      set
      {
        _calibrationconductivityadditionconcentration = value;
        RaisePropertyChanged(() => CalibrationConductivityAdditionConcentration);
      }
    }

    /// <summary>
    /// Gets or sets the calibration fluorescence initial volume in ml.
    /// </summary>
    /// <value>
    /// The calibration fluorescence initial volume in ml.
    /// </value>
    public double CalibrationFluorescenceInitialVolume
    {
      get => _calibrationfluorescenceinitialvolume;
      set
      {
        _calibrationfluorescenceinitialvolume = value;
        RaisePropertyChanged(() => CalibrationFluorescenceInitialVolume);
      }
    }

    /// <summary>
    /// Gets or sets the calibration fluorescence addition volume in ml.
    /// </summary>
    /// <value>
    /// The calibration fluorescence addition volume in ml.
    /// </value>
    public double CalibrationFluorescenceAdditionVolume
    {
      get => _calibrationfluorescenceadditionvolume;
      set
      {
        _calibrationfluorescenceadditionvolume = value;
        RaisePropertyChanged(() => CalibrationFluorescenceAdditionVolume);
      }
    }

    /// <summary>
    /// Gets or sets the calibration fluorescence addition concentration in ppb.
    /// </summary>
    /// <value>
    /// The calibration fluorescence addition concentration in ppb.
    /// </value>
    public double CalibrationFluorescenceAdditionConcentration
    {
      get => _calibrationfluorescenceadditionconcentration;
      set
      {
        _calibrationfluorescenceadditionconcentration = value;
        RaisePropertyChanged(() => CalibrationFluorescenceAdditionConcentration);
      }
    }

    /// <summary>
    /// Gets or sets the calibration conductivity secondary initial volume in ml.
    /// </summary>
    /// <value>
    /// The calibration conductivity secondary initial volume in ml.
    /// </value>
    public double CalibrationConductivitySecondaryInitialVolume
    {
      get => _calibrationconductivitysecondaryinitialvolume;
      set
      {
        _calibrationconductivitysecondaryinitialvolume = value;
        RaisePropertyChanged(() => CalibrationConductivitySecondaryInitialVolume); ;
      }
    }

    /// <summary>
    /// Gets or sets the calibration conductivity injection solution volume in µl.
    /// </summary>
    /// <value>
    /// The calibration conductivity injection solution volume in µl.
    /// </value>
    public double CalibrationConductivityInjectionSolutionVolume
    {
      get => _calibrationconductivityinjectionsolutionvolume;
      set
      {
        _calibrationconductivityinjectionsolutionvolume = value;
        RaisePropertyChanged(() => CalibrationConductivityInjectionSolutionVolume);
      }
    }

    /// <summary>
    /// Gets or sets the calibration fluorescence secondary initial volume in ml.
    /// </summary>
    /// <value>
    /// The calibration fluorescence secondary initial volume in ml.
    /// </value>
    public double CalibrationFluorescenceSecondaryInitialVolume
    {
      get => _calibrationfluorescencesecondaryinitialvolume;
      set
      {
        _calibrationfluorescencesecondaryinitialvolume = value;
        RaisePropertyChanged(() => CalibrationFluorescenceSecondaryInitialVolume);
      }
    }

    /// <summary>
    /// Gets or sets the calibration fluorescence injection solution volume in µl.
    /// </summary>
    /// <value>
    /// The calibration fluorescence injection solution volume in µl.
    /// </value>
    public double CalibrationFluorescenceInjectionSolutionVolume
    {
      get => _calibrationfluorescenceinjectionsolutionvolume;
      set
      {
        _calibrationfluorescenceinjectionsolutionvolume = value;
        RaisePropertyChanged(() => CalibrationFluorescenceInjectionSolutionVolume);
      }
    }

    /// <summary>
    /// Gets or sets the calibration conductivity minimum increase in micro S/cm.
    /// </summary>
    /// <value>
    /// The calibration conductivity minimum increase in micro S/cm.
    /// </value>
    public double CalibrationConductivityMinimumIncrease
    {
      get => _calibrationconductivityminimumincrease;
      set
      {
        _calibrationconductivityminimumincrease = value;
        RaisePropertyChanged(() => CalibrationConductivityMinimumIncrease); ;
      }
    }

    /// <summary>
    /// Gets or sets the calibration fluorescence minimum increase in ppb.
    /// </summary>
    /// <value>
    /// The calibration fluorescence minimum increase in ppb.
    /// </value>
    public double CalibrationFluorescenceMinimumIncrease
    {
      get => _calibrationfluorescenceminimumincrease;
      set
      {
        _calibrationfluorescenceminimumincrease = value;
        RaisePropertyChanged(() => CalibrationFluorescenceMinimumIncrease);
      }
    }

    /// <summary>
    /// Gets or sets the calibration conductivity minimum increase (base calculation SlopeSimpleBere) in micro S/cm.
    /// </summary>
    /// <value>
    /// The calibration conductivity minimum increase (base calculation SlopeSimpleBere) in micro S/cm.
    /// </value>
    public double CalibrationConductivityMinimumIncreaseConstantRate
    {
      get => _calibrationconductivityminimumincreaseconstantrate;
      set
      {
        _calibrationconductivityminimumincreaseconstantrate = value;
        RaisePropertyChanged(() => CalibrationConductivityMinimumIncreaseConstantRate);
      }
    }

    /// <summary>
    /// Gets or sets the calibration fluorescence minimum increase (base calculation SlopeSimpleBere) in ppb.
    /// </summary>
    /// <value>
    /// The calibration fluorescence minimum increase (base calculation SlopeSimpleBere) in ppb.
    /// </value>
    public double CalibrationFluorescenceMinimumIncreaseConstantRate
    {
      get => _calibrationfluorescenceminimumincreaseconstantrate;
      set
      {
        _calibrationfluorescenceminimumincreaseconstantrate = value;
        RaisePropertyChanged(() => CalibrationFluorescenceMinimumIncreaseConstantRate);
      }
    }
    #endregion

    #region Evaluation

    /// <summary>
    /// Gets or sets a value indicating whether [show evaluation icons and tooltip].
    /// </summary>
    /// <value>
    /// <c>true</c> if [show evaluation icons and tooltip]; otherwise, <c>false</c>.
    /// </value>
    public bool EvaluationShow
    {
      get => _evaluationshow;
      set
      {
        // Like MeasurementPlotTimeRangeFixed, the notification fires only on a real change.
        // Assigning the same value raises nothing.
        if (_evaluationshow != value)
        {
          _evaluationshow = value;
          RaisePropertyChanged(() => EvaluationShow);
        }
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit deviation red.
    /// </summary>
    /// <value>
    /// The evaluation access limit deviation red.
    /// </value>
    public double EvaluationLimitDeviationRed
    {
      get => _evaluationlimitdeviationred;
      set
      {
        // Red and yellow limits are set independently. Nothing here keeps their order consistent
        // with each other.
        _evaluationlimitdeviationred = value;
        RaisePropertyChanged(() => EvaluationLimitDeviationRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit deviation yellow.
    /// </summary>
    /// <value>
    /// The evaluation access limit deviation yellow.
    /// </value>
    public double EvaluationLimitDeviationYellow
    {
      get => _evaluationlimitdeviationyellow;
      set
      {
        _evaluationlimitdeviationyellow = value;
        RaisePropertyChanged(() => EvaluationLimitDeviationYellow);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit maximum delta conductivity red.
    /// </summary>
    /// <value>
    /// The evaluation access limit maximum delta conductivity red.
    /// </value>
    public double EvaluationLimitMaximumDeltaConductivityRed
    {
      get => _evaluationlimitmaximumdeltaconductivityred;
      set
      {
        _evaluationlimitmaximumdeltaconductivityred = value;
        RaisePropertyChanged(() => EvaluationLimitMaximumDeltaConductivityRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit maximum delta conductivity yellow.
    /// </summary>
    /// <value>
    /// The evaluation access limit maximum delta conductivity yellow.
    /// </value>
    public double EvaluationLimitMaximumDeltaConductivityYellow
    {
      get => _evaluationlimitmaximumdeltaconductivityyellow;
      set
      {
        _evaluationlimitmaximumdeltaconductivityyellow = value;
        RaisePropertyChanged(() => EvaluationLimitMaximumDeltaConductivityYellow);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit maximum delta fluorescence red.
    /// </summary>
    /// <value>
    /// The evaluation access limit maximum delta fluorescence red.
    /// </value>
    public double EvaluationLimitMaximumDeltaFluorescenceRed
    {
      get => _evaluationlimitmaximumdeltafluorescencered;
      set
      {
        _evaluationlimitmaximumdeltafluorescencered = value;
        RaisePropertyChanged(() => EvaluationLimitMaximumDeltaFluorescenceRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit maximum delta fluorescence yellow.
    /// </summary>
    /// <value>
    /// The evaluation access limit maximum delta fluorescence yellow.
    /// </value>
    public double EvaluationLimitMaximumDeltaFluorescenceYellow
    {
      get => _evaluationlimitmaximumdeltafluorescenceyellow;
      set
      {
        _evaluationlimitmaximumdeltafluorescenceyellow = value;
        RaisePropertyChanged(() => EvaluationLimitMaximumDeltaFluorescenceYellow);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit maximum percent red.
    /// </summary>
    /// <value>
    /// The evaluation access limit maximum percent red.
    /// </value>
    public double EvaluationLimitMaximumPercentRed
    {
      get => _evaluationlimitmaximumpercentred;
      set
      {
        _evaluationlimitmaximumpercentred = value;
        RaisePropertyChanged(() => EvaluationLimitMaximumPercentRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit maximum percent yellow.
    /// </summary>
    /// <value>
    /// The evaluation access limit maximum percent yellow.
    /// </value>
    public double EvaluationLimitMaximumPercentYellow
    {
      get => _evaluationlimitmaximumpercentyellow;
      set
      {
        _evaluationlimitmaximumpercentyellow = value;
        RaisePropertyChanged(() => EvaluationLimitMaximumPercentYellow);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit start delta conductivity red.
    /// </summary>
    /// <value>
    /// The evaluation access limit start delta conductivity red.
    /// </value>
    public double EvaluationLimitStartDeltaConductivityRed
    {
      get => _evaluationlimitstartdeltaconductivityred;
      set
      {
        _evaluationlimitstartdeltaconductivityred = value;
        RaisePropertyChanged(() => EvaluationLimitStartDeltaConductivityRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit start delta conductivity yellow.
    /// </summary>
    /// <value>
    /// The evaluation access limit start delta conductivity yellow.
    /// </value>
    public double EvaluationLimitStartDeltaConductivityYellow
    {
      get => _evaluationlimitstartdeltaconductivityyellow;
      set
      {
        _evaluationlimitstartdeltaconductivityyellow = value;
        RaisePropertyChanged(() => EvaluationLimitStartDeltaConductivityYellow);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit start delta fluorescence red.
    /// </summary>
    /// <value>
    /// The evaluation access limit start delta fluorescence red.
    /// </value>
    public double EvaluationLimitStartDeltaFluorescenceRed
    {
      get => _evaluationlimitstartdeltafluorescencered;
      set
      {
        _evaluationlimitstartdeltafluorescencered = value;
        RaisePropertyChanged(() => EvaluationLimitStartDeltaFluorescenceRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit start delta fluorescence yellow.
    /// </summary>
    /// <value>
    /// The evaluation access limit start delta fluorescence yellow.
    /// </value>
    public double EvaluationLimitStartDeltaFluorescenceYellow
    {
      get => _evaluationlimitstartdeltafluorescenceyellow;
      set
      {
        _evaluationlimitstartdeltafluorescenceyellow = value;
        RaisePropertyChanged(() => EvaluationLimitStartDeltaFluorescenceYellow);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit end delta conductivity red.
    /// </summary>
    /// <value>
    /// The evaluation access limit end delta conductivity red.
    /// </value>
    public double EvaluationLimitEndDeltaConductivityRed
    {
      get => _evaluationlimitenddeltaconductivityred;
      set
      {
        _evaluationlimitenddeltaconductivityred = value;
        RaisePropertyChanged(() => EvaluationLimitEndDeltaConductivityRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit end delta conductivity yellow.
    /// </summary>
    /// <value>
    /// The evaluation access limit end delta conductivity yellow.
    /// </value>
    public double EvaluationLimitEndDeltaConductivityYellow
    {
      get => _evaluationlimitenddeltaconductivityyellow;
      set
      {
        _evaluationlimitenddeltaconductivityyellow = value;
        RaisePropertyChanged(() => EvaluationLimitEndDeltaConductivityYellow);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit end delta fluorescence red.
    /// </summary>
    /// <value>
    /// The evaluation access limit end delta fluorescence red.
    /// </value>
    public double EvaluationLimitEndDeltaFluorescenceRed
    {
      get => _evaluationlimitenddeltafluorescencered;
      set
      {
        _evaluationlimitenddeltafluorescencered = value;
        RaisePropertyChanged(() => EvaluationLimitEndDeltaFluorescenceRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation limit end delta fluorescence yellow.
    /// </summary>
    /// <value>
    /// The evaluation access limit end delta fluorescence yellow.
    /// </value>
    public double EvaluationLimitEndDeltaFluorescenceYellow
    {
      get => _evaluationlimitenddeltafluorescenceyellow;
      set
      {
        _evaluationlimitenddeltafluorescenceyellow = value;
        RaisePropertyChanged(() => EvaluationLimitEndDeltaFluorescenceYellow);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation coefficient minimum conductivity red.
    /// </summary>
    /// <value>
    /// The evaluation access coefficient minimum conductivity red.
    /// </value>
    public double EvaluationCoefficientMinimumConductivityRed
    {
      get => _evaluationcoefficientminimumconductivityred;
      set
      {
        _evaluationcoefficientminimumconductivityred = value;
        RaisePropertyChanged(() => EvaluationCoefficientMinimumConductivityRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation coefficient minimum conductivity yellow.
    /// </summary>
    /// <value>
    /// The evaluation access coefficient minimum conductivity yellow.
    /// </value>
    public double EvaluationCoefficientMinimumConductivityYellow
    {
      get => _evaluationcoefficientminimumconductivityyellow;
      set
      {
        _evaluationcoefficientminimumconductivityyellow = value;
        RaisePropertyChanged(() => EvaluationCoefficientMinimumConductivityYellow);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation coefficient maximum conductivity red.
    /// </summary>
    /// <value>
    /// The evaluation access coefficient maximum conductivity red.
    /// </value>
    public double EvaluationCoefficientMaximumConductivityRed
    {
      get => _evaluationcoefficientmaximumconductivityred;
      set
      {
        _evaluationcoefficientmaximumconductivityred = value;
        RaisePropertyChanged(() => EvaluationCoefficientMaximumConductivityRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation coefficient maximum conductivity yellow.
    /// </summary>
    /// <value>
    /// The evaluation access coefficient maximum conductivity yellow.
    /// </value>
    public double EvaluationCoefficientMaximumConductivityYellow
    {
      get => _evaluationcoefficientmaximumconductivityyellow;
      set
      {
        _evaluationcoefficientmaximumconductivityyellow = value;
        RaisePropertyChanged(() => EvaluationCoefficientMaximumConductivityYellow);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation coefficient minimum fluorescence red.
    /// </summary>
    /// <value>
    /// The evaluation access coefficient minimum fluorescence red.
    /// </value>
    public double EvaluationCoefficientMinimumFluorescenceRed
    {
      get => _evaluationcoefficientminimumfluorescencered;
      set
      {
        _evaluationcoefficientminimumfluorescencered = value;
        RaisePropertyChanged(() => EvaluationCoefficientMinimumFluorescenceRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation coefficient minimum fluorescence yellow.
    /// </summary>
    /// <value>
    /// The evaluation access coefficient minimum fluorescence yellow.
    /// </value>
    public double EvaluationCoefficientMinimumFluorescenceYellow
    {
      get => _evaluationcoefficientminimumfluorescenceyellow;
      set
      {
        _evaluationcoefficientminimumfluorescenceyellow = value;
        RaisePropertyChanged(() => EvaluationCoefficientMinimumFluorescenceYellow);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation coefficient maximum fluorescence red.
    /// </summary>
    /// <value>
    /// The evaluation access coefficient maximum fluorescence red.
    /// </value>
    public double EvaluationCoefficientMaximumFluorescenceRed
    {
      get => _evaluationcoefficientmaximumfluorescencered;
      set
      {
        _evaluationcoefficientmaximumfluorescencered = value;
        RaisePropertyChanged(() => EvaluationCoefficientMaximumFluorescenceRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation coefficient maximum fluorescence yellow.
    /// </summary>
    /// <value>
    /// The evaluation access coefficient maximum fluorescence yellow.
    /// </value>
    public double EvaluationCoefficientMaximumFluorescenceYellow
    {
      get => _evaluationcoefficientmaximumfluorescenceyellow;
      set
      {
        _evaluationcoefficientmaximumfluorescenceyellow = value;
        RaisePropertyChanged(() => EvaluationCoefficientMaximumFluorescenceYellow);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation correlation red.
    /// </summary>
    /// <value>
    /// The evaluation access correlation red.
    /// </value>
    public double EvaluationCorrelationRed
    {
      get => _evaluationcorrelationred;
      set
      {
        // Stored as given. Nothing here keeps the value within a correlation range.
        _evaluationcorrelationred = value;
        RaisePropertyChanged(() => EvaluationCorrelationRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation correlation yellow.
    /// </summary>
    /// <value>
    /// The evaluation access correlation yellow.
    /// </value>
    public double EvaluationCorrelationYellow
    {
      get => _evaluationcorrelationyellow;
      set
      {
        _evaluationcorrelationyellow = value;
        RaisePropertyChanged(() => EvaluationCorrelationYellow);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation calibration points red.
    /// </summary>
    /// <value>
    /// The evaluation access calibration points red.
    /// </value>
    public int EvaluationCalibrationPointsRed
    {
      get => _evaluationcalibrationpointsred;
      set
      {
        // Red and yellow point counts are stored independently, with no ordering enforced between
        // them.
        _evaluationcalibrationpointsred = value;
        RaisePropertyChanged(() => EvaluationCalibrationPointsRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation calibration points yellow.
    /// </summary>
    /// <value>
    /// The evaluation access calibration points yellow.
    /// </value>
    public int EvaluationCalibrationPointsYellow
    {
      get => _evaluationcalibrationpointsyellow;
      set
      {
        _evaluationcalibrationpointsyellow = value;
        RaisePropertyChanged(() => EvaluationCalibrationPointsYellow);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation calibration range conductivity red percent.
    /// To define sensitivity of the parameter
    /// </summary>
    /// <value>
    /// The evaluation access calibration range conductivity red.
    /// </value>
    public double EvaluationCalibrationRangeConductivityRed
    {
      get => _evaluationcalibrationrangeconductivityred;
      set
      {
        // The range percentages are stored as given, and red and yellow are not checked against
        // each other.
        _evaluationcalibrationrangeconductivityred = value;
        RaisePropertyChanged(() => EvaluationCalibrationRangeConductivityRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation calibration range conductivity yellow percent.
    /// To define sensitivity of the parameter
    /// </summary>
    /// <value>
    /// The evaluation access calibration range conductivity yellow.
    /// </value>
    public double EvaluationCalibrationRangeConductivityYellow
    {
      get => _evaluationcalibrationrangeconductivityyellow;
      set
      {
        _evaluationcalibrationrangeconductivityyellow = value;
        RaisePropertyChanged(() => EvaluationCalibrationRangeConductivityYellow);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation calibration range fluorescence red percent.
    /// To define sensitivity of the parameter
    /// </summary>
    /// <value>
    /// The evaluation access calibration range fluorescence red.
    /// </value>
    public double EvaluationCalibrationRangeFluorescenceRed
    {
      get => _evaluationcalibrationrangefluorescencered;
      set
      {
        _evaluationcalibrationrangefluorescencered = value;
        RaisePropertyChanged(() => EvaluationCalibrationRangeFluorescenceRed);
      }
    }

    /// <summary>
    /// Gets or sets the evaluation calibration range fluorescence yellow percent.
    /// To define sensitivity of the parameter
    /// </summary>
    /// <value>
    /// The evaluation access calibration range fluorescence yellow.
    /// </value>
    public double EvaluationCalibrationRangeFluorescenceYellow
    {
      get => _evaluationcalibrationrangefluorescenceyellow;
      set
      {
        _evaluationcalibrationrangefluorescenceyellow = value;
        RaisePropertyChanged(() => EvaluationCalibrationRangeFluorescenceYellow);
      }
    }
    #endregion
  }
}
