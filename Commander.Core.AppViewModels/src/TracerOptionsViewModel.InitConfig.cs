/*
 * Loads the options page's state from the shared Config object. A single method copies each stored
 * setting onto a view-model property or backing field, and it builds the pick lists used to choose
 * font size, plot line thickness, authorization type and CSV separators. Each list is created anew
 * on every call, and the matching config value is assigned after the list is filled. Two config
 * flags decide whether two authorization types are offered. A few values are written straight to
 * backing fields, with change notifications raised by hand for three of them.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.ViewModels;
using Commander.Core.Schema;
using Melvato.Core.Common.Helpers.Options;
using Melvato.Core.Common.Helpers.Print.Constants;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Connection.Helper.Bluetooth;
using Melvato.Core.Logging;
using System;
using System.Collections.Generic;
using System.Text;

namespace Commander.Core.App.ViewModels
{
	public partial class TracerOptionsViewModel : ViewModelBase, IMvxViewModel<ValueReference<OptionsPages>>
	{
		//----------------------------------------------------------------------------------------------
		#region Methoden

		private void InitConfig()
		{
			// Reads Config into the editable state; calling it again rebuilds every list and
			// overwrites every edited value with what Config currently holds.
			Language = Config.Language;
			//--------------------------------------------------------------------
			_fontsizelist = new Dictionary<int, string>();
			// The dictionary was just created, so it is already empty; no entries from an earlier
			// call can carry over because a new instance replaces the old one.
			_fontsizelist.Clear();

			// Both bounds are inclusive and the step is 2. With a minimum of 8 and a maximum of 14
			// the keys are 8, 10, 12 and 14. With a maximum of 15 the same four keys result,
			// because 16 fails the test. If the minimum exceeds the maximum, the list stays empty.
			for (int fontsize = ConfigConstants.CONFIG_MIN_FONTSIZE; fontsize <= ConfigConstants.CONFIG_MAX_FONTSIZE; fontsize += 2)
			{
				// The key is the numeric size and the value is the same number as text, so a
				// picker can show the string and hand back the int.
				_fontsizelist.Add(fontsize, fontsize.ToString());
			}

			// Assigned only after the list is complete, so the stored size can be matched against
			// every offered entry; nothing here checks that Config.FontSize is one of the keys.
			FontSize = Config.FontSize;
			//--------------------------------------------------------------------
			_authorizationtypelist = new Dictionary<AuthorizationType, string>();
			_authorizationtypelist.Clear();

			// One converter instance serves every enum member in the loop below; it is called with
			// null target type, parameter and culture, so its output depends only on the value
			// passed.
			var authorizationtypeconverter = new AuthorizationTypeValueConverter();

			// Walks every declared AuthorizationType value and decides per value whether it
			// becomes a selectable entry keyed by the enum and labelled by the converter.
			foreach (AuthorizationType authorizationtype in Enum.GetValues(typeof(AuthorizationType)))
			{
				switch (authorizationtype)
				{
					// Administrator is offered only while Config.Admin is true; otherwise it is
					// left out of the list entirely.
					case AuthorizationType.Administrator:
						if (Config.Admin)
						{
							// The converter's object result is cast to String, so for every member
							// that reaches Add it must return a string or null, or the cast
							// throws.
							_authorizationtypelist.Add(authorizationtype, (String)authorizationtypeconverter.Convert(authorizationtype, null, null, null));
						}
						break;
					// Overlay is gated the same way, by Config.Overlay.
					case AuthorizationType.Overlay:
						if (Config.Overlay)
						{
							_authorizationtypelist.Add(authorizationtype, (String)authorizationtypeconverter.Convert(authorizationtype, null, null, null));
						}
						break;
					// Every member other than Administrator and Overlay is always added, whatever
					// the flags say.
					default:
						_authorizationtypelist.Add(authorizationtype, (String)authorizationtypeconverter.Convert(authorizationtype, null, null, null));
						break;
				}
			}

			// The stored type is assigned whether or not its entry made it into the list above, so
			// the current value can be one the list does not show.
			AuthorizationType = Config.AuthorizationType;
			// From here on, each config value is copied through its view-model property setter in
			// turn, so any logic in those setters runs once per value during loading.
			StartUpType = Config.StartUpType;
			UpdateInfoShow = Config.UpdateInfoShow;
			ExternalStorage = Config.ExternalStorage;
			AutoConnect = Config.AutoConnect;
			StartupScanTime = Config.StartupScanTime;
			ValueRequestInterval = Config.ValueRequestInterval;
			BluetoothPin = Config.BluetoothPin;
			BluetoothLEPin = Config.BluetoothLEPin;
			// The config names carry a TQ prefix that these two properties and the five unit
			// properties below drop, so the mapping is by position and meaning, not by identical
			// name.
			RadioBaudRate = Config.TQRadioBaudRate;
			UsbBaudRate = Config.TQUsbBaudRate;
			BluetoothScanType = Config.BluetoothScanType;
			UnitTypeDistanceDissolution = Config.UnitTypeTQDistanceDissolution;
			UnitTypeDistanceLevel = Config.UnitTypeTQDistanceLevel;
			UnitTypeDischarge = Config.UnitTypeTQDischarge;
			UnitTypeVolume = Config.UnitTypeTQVolume;
			UnitTypeTemperature = Config.UnitTypeTQTemperature;

			// These unit properties keep the TQ prefix of their config counterparts.
			UnitTypeTQMassConductivity = Config.UnitTypeTQMassConductivity;
			UnitTypeTQMassFluorescence = Config.UnitTypeTQMassFluorescence;
			UnitTypeTQConcentrationConductivity = Config.UnitTypeTQConcentrationConductivity;
			UnitTypeTQConcentrationFluorescence = Config.UnitTypeTQConcentrationFluorescence;
			UnitTypeTQConcentrationAdditionConductivity = Config.UnitTypeTQConcentrationAdditionConductivity;
			UnitTypeTQConcentrationAdditionFluorescence = Config.UnitTypeTQConcentrationAdditionFluorescence;
			UnitTypeTQInjectionRate = Config.UnitTypeTQInjectionRate;

			// Measurement defaults are copied next; the tracer amounts and injection rates come in
			// separate conductivity and fluorescence pairs.
			MeasurementInjectionMode = Config.MeasurementInjectionMode;
			MeasurementConductivityTracerAmount = Config.MeasurementConductivityTracerAmount;
			MeasurementFluorescenceTracerAmount = Config.MeasurementFluorescenceTracerAmount;
			MeasurementConductivityInjectionRate = Config.MeasurementConductivityInjectionRate;
			MeasurementFluorescenceInjectionRate = Config.MeasurementFluorescenceInjectionRate;
			MeasurementOperator = Config.MeasurementOperator;
			MeasurementPlotTimeRangeFixed = Config.MeasurementPlotTimeRangeFixed;
			MeasurementPlotTimeRange = Config.MeasurementPlotTimeRange;
			MeasurementCalibrationRange = Config.MeasurementCalibrationRange;
			MeasurementShowInformation = Config.MeasurementShowInformation;
			MeasurementGapMode = Config.MeasurementGapMode;
			MeasurementGapLimit = Config.MeasurementGapLimit;
			MeasurementFluorescenceTemperatureCorrection = Config.MeasurementFluorescenceTemperatureCorrection;

			// Calibration settings follow the same pattern, with each volume and concentration
			// held once for conductivity and once for fluorescence.
			CalibrationAssistantWaitingDuration = Config.CalibrationAssistantWaitingDuration;
			CalibrationAssistantMixingDuration = Config.CalibrationAssistantMixingDuration;
			CalibrationConductivityInitialVolume = Config.CalibrationConductivityInitialVolume;
			CalibrationConductivityAdditionVolume = Config.CalibrationConductivityAdditionVolume;
			CalibrationConductivityAdditionConcentration = Config.CalibrationConductivityAdditionConcentration;
			CalibrationFluorescenceInitialVolume = Config.CalibrationFluorescenceInitialVolume;
			CalibrationFluorescenceAdditionVolume = Config.CalibrationFluorescenceAdditionVolume;
			CalibrationFluorescenceAdditionConcentration = Config.CalibrationFluorescenceAdditionConcentration;
			CalibrationConductivitySecondaryInitialVolume = Config.CalibrationConductivitySecondaryInitialVolume;
			CalibrationConductivityInjectionSolutionVolume = Config.CalibrationConductivityInjectionSolutionVolume;
			CalibrationFluorescenceSecondaryInitialVolume = Config.CalibrationFluorescenceSecondaryInitialVolume;
			CalibrationFluorescenceInjectionSolutionVolume = Config.CalibrationFluorescenceInjectionSolutionVolume;

			CalibrationConductivityMinimumIncrease = Config.CalibrationConductivityMinimumIncrease;
			CalibrationFluorescenceMinimumIncrease = Config.CalibrationFluorescenceMinimumIncrease;
			CalibrationConductivityMinimumIncreaseConstantRate = Config.CalibrationConductivityMinimumIncreaseConstantRate;
			CalibrationFluorescenceMinimumIncreaseConstantRate = Config.CalibrationFluorescenceMinimumIncreaseConstantRate;

			CalibrationCalculationType = Config.CalibrationCalculationType;
			CalibrationCalculationUsedPoints = Config.CalibrationCalculationUsedPoints;
			CalibrationMinimumAdditionsNumber = Config.CalibrationMinimumAdditionsNumber;
			CalibrationLinesRegression = Config.CalibrationLinesRegression;
			CalibrationMeasurementRange = Config.CalibrationMeasurementRange;
			CalibrationColumnsDelta = Config.CalibrationColumnsDelta;

			// Evaluation thresholds come in Red and Yellow pairs per quantity, and each pair is
			// copied as two separate values.
			EvaluationShow = Config.EvaluationShow;

			EvaluationLimitDeviationRed = Config.EvaluationLimitDeviationRed;
			EvaluationLimitDeviationYellow = Config.EvaluationLimitDeviationYellow;

			EvaluationLimitMaximumDeltaConductivityRed = Config.EvaluationLimitMaximumDeltaConductivityRed;
			EvaluationLimitMaximumDeltaConductivityYellow = Config.EvaluationLimitMaximumDeltaConductivityYellow;
			EvaluationLimitMaximumDeltaFluorescenceRed = Config.EvaluationLimitMaximumDeltaFluorescenceRed;
			EvaluationLimitMaximumDeltaFluorescenceYellow = Config.EvaluationLimitMaximumDeltaFluorescenceYellow;

			EvaluationLimitMaximumPercentRed = Config.EvaluationLimitMaximumPercentRed;
			EvaluationLimitMaximumPercentYellow = Config.EvaluationLimitMaximumPercentYellow;

			EvaluationLimitStartDeltaConductivityRed = Config.EvaluationLimitStartDeltaConductivityRed;
			EvaluationLimitStartDeltaConductivityYellow = Config.EvaluationLimitStartDeltaConductivityYellow;
			EvaluationLimitStartDeltaFluorescenceRed = Config.EvaluationLimitStartDeltaFluorescenceRed;
			EvaluationLimitStartDeltaFluorescenceYellow = Config.EvaluationLimitStartDeltaFluorescenceYellow;
			EvaluationLimitEndDeltaConductivityRed = Config.EvaluationLimitEndDeltaConductivityRed;
			EvaluationLimitEndDeltaConductivityYellow = Config.EvaluationLimitEndDeltaConductivityYellow;
			EvaluationLimitEndDeltaFluorescenceRed = Config.EvaluationLimitEndDeltaFluorescenceRed;
			EvaluationLimitEndDeltaFluorescenceYellow = Config.EvaluationLimitEndDeltaFluorescenceYellow;

			EvaluationCoefficientMinimumConductivityRed = Config.EvaluationCoefficientMinimumConductivityRed;
			EvaluationCoefficientMinimumConductivityYellow = Config.EvaluationCoefficientMinimumConductivityYellow;
			EvaluationCoefficientMaximumConductivityRed = Config.EvaluationCoefficientMaximumConductivityRed;
			EvaluationCoefficientMaximumConductivityYellow = Config.EvaluationCoefficientMaximumConductivityYellow;
			EvaluationCoefficientMinimumFluorescenceRed = Config.EvaluationCoefficientMinimumFluorescenceRed;
			EvaluationCoefficientMinimumFluorescenceYellow = Config.EvaluationCoefficientMinimumFluorescenceYellow;
			EvaluationCoefficientMaximumFluorescenceRed = Config.EvaluationCoefficientMaximumFluorescenceRed;
			EvaluationCoefficientMaximumFluorescenceYellow = Config.EvaluationCoefficientMaximumFluorescenceYellow;

			EvaluationCorrelationRed = Config.EvaluationCorrelationRed;
			EvaluationCorrelationYellow = Config.EvaluationCorrelationYellow;

			EvaluationCalibrationPointsRed = Config.EvaluationCalibrationPointsRed;
			EvaluationCalibrationPointsYellow = Config.EvaluationCalibrationPointsYellow;

			EvaluationCalibrationRangeConductivityRed = Config.EvaluationCalibrationRangeConductivityRed;
			EvaluationCalibrationRangeConductivityYellow = Config.EvaluationCalibrationRangeConductivityYellow;
			EvaluationCalibrationRangeFluorescenceRed = Config.EvaluationCalibrationRangeFluorescenceRed;
			EvaluationCalibrationRangeFluorescenceYellow = Config.EvaluationCalibrationRangeFluorescenceYellow;
			EvaluationCalibrationRangePercentRed = Config.EvaluationCalibrationRangePercentRed;
			EvaluationCalibrationRangePercentYellow = Config.EvaluationCalibrationRangePercentYellow;

			EvaluationCalibrationBaseValueConductivityRed = Config.EvaluationCalibrationBaseValueConductivityRed;
			EvaluationCalibrationBaseValueConductivityYellow = Config.EvaluationCalibrationBaseValueConductivityYellow;
			EvaluationCalibrationBaseValueFluorescenceRed = Config.EvaluationCalibrationBaseValueFluorescenceRed;
			EvaluationCalibrationBaseValueFluorescenceYellow = Config.EvaluationCalibrationBaseValueFluorescenceYellow;

			EvaluationCalibrationMaximumValueConductivityRed = Config.EvaluationCalibrationMaximumValueConductivityRed;
			EvaluationCalibrationMaximumValueConductivityYellow = Config.EvaluationCalibrationMaximumValueConductivityYellow;
			EvaluationCalibrationMaximumValueFluorescenceRed = Config.EvaluationCalibrationMaximumValueFluorescenceRed;
			EvaluationCalibrationMaximumValueFluorescenceYellow = Config.EvaluationCalibrationMaximumValueFluorescenceYellow;

			TracerRequirementCalculationIncreaseConductivity = Config.TracerRequirementCalculationIncreaseConductivity;
			TracerRequirementCalculationIncreaseFluorescence = Config.TracerRequirementCalculationIncreaseFluorescence;
			TracerRequirementCalculationPercent = Config.TracerRequirementCalculationPercent;

			// Uncertainty inputs are copied one to one, including the list of parameters to
			// display.
			UncertaintyShow = Config.UncertaintyShow;
			UncertaintyShowParamList = Config.UncertaintyShowParamList;
			UncertaintyConductivityUncertaintyTracerAmount = Config.UncertaintyConductivityUncertaintyTracerAmount;
			UncertaintyFluorescenceUncertaintyTracerAmount = Config.UncertaintyFluorescenceUncertaintyTracerAmount;
			UncertaintyLimit = Config.UncertaintyLimit;
			UncertaintyMixingOneProbeOnly = Config.UncertaintyMixingOneProbeOnly;
			UncertaintyIntervalTime = Config.UncertaintyIntervalTime;
			UncertaintyTracerLoss = Config.UncertaintyTracerLoss;
			UncertaintyFlowSteadiness = Config.UncertaintyFlowSteadiness;
			UncertaintyResidualErrors = Config.UncertaintyResidualErrors;
			UncertaintyTemperature = Config.UncertaintyTemperature;
			UncertaintyDeltaTemperature = Config.UncertaintyDeltaTemperature;
			UncertaintyConductivityToleranceFlask = Config.UncertaintyConductivityToleranceFlask;
			UncertaintyFluorescenceToleranceFlask = Config.UncertaintyFluorescenceToleranceFlask;
			UncertaintyConductivityTolerancePipette = Config.UncertaintyConductivityTolerancePipette;
			UncertaintyFluorescenceTolerancePipette = Config.UncertaintyFluorescenceTolerancePipette;
			UncertaintyConductivityUncertaintyOperator = Config.UncertaintyConductivityUncertaintyOperator;
			UncertaintyFluorescenceUncertaintyOperator = Config.UncertaintyFluorescenceUncertaintyOperator;
			UncertaintyConductivityUncertaintyCalibrationSolution = Config.UncertaintyConductivityUncertaintyCalibrationSolution;
			UncertaintyFluorescenceUncertaintyCalibrationSolution = Config.UncertaintyFluorescenceUncertaintyCalibrationSolution;

			// The mode is set through its property before the three custom limits below are
			// written.
			UncertaintyAssessmentMode = Config.UncertaintyAssessmentMode;
			// The custom limits are written to backing fields, not properties. A field write
			// raises no notification, so each is followed by RaisePropertyChanged for the limit
			// property that bound views read, making them fetch the new value.
			_uncertaintyassessmentcustomlimitexcellent = Config.UncertaintyAssessmentCustomLimitExcellent;
			RaisePropertyChanged(() => UncertaintyAssessmentLimitExcellent);
			_uncertaintyassessmentcustomlimitgood = Config.UncertaintyAssessmentCustomLimitGood;
			RaisePropertyChanged(() => UncertaintyAssessmentLimitGood);
			_uncertaintyassessmentcustomlimitfair = Config.UncertaintyAssessmentCustomLimitFair;
			RaisePropertyChanged(() => UncertaintyAssessmentLimitFair);

			// Rebuilt the same way as the font size list, but with a step of 1. A minimum of 1 and
			// a maximum of 5 gives the keys 1 through 5.
			_plotlinethicknesslist = new Dictionary<int, string>();
			_plotlinethicknesslist.Clear();

			for (int thickness = ConfigConstants.CONFIG_MIN_PLOTTHICKNESS; thickness <= ConfigConstants.CONFIG_MAX_PLOTTHICKNESS; thickness += 1)
			{
				_plotlinethicknesslist.Add(thickness, thickness.ToString());
			}

			// Set after the thickness list is filled, for the same reason as FontSize.
			PlotLineThickness = Config.PlotLineThickness;
			PlotArea = Config.PlotArea;

			ReportPageSize = Config.ReportPageSize;
			ReportPicturesPage = Config.ReportPicturesPage;
			ReportCalibrationPage = Config.ReportCalibrationPage;
			ReportProminentPointsPage = Config.ReportProminentPointsPage;
			ReportPageUncertainty = Config.ReportPageUncertainty;

			// These three settings are copied through properties like the rest.
			FendezaDeviceNumber = Config.FendezaDeviceNumber;
			FendezaAutomatic = Config.FendezaAutomatic;
			FendezaAutomaticPath = Config.FendezaAutomaticPath;

			// Keys are the separator characters as stored in Config. Each label is a localized
			// format string with the character passed as its argument, so the display text is
			// looked up again on each call.
			_csvcolumnseparatorlist = new Dictionary<String, String>() {
				{ ",", String.Format(LngMng.GetString("BaseSeparatorComma"), ",") },
				{ ";", String.Format(LngMng.GetString("BaseSeparatorSemicolon"), ";") }
			};

			// Selected after the list exists; only "," and ";" are offered as keys.
			CsvColumnSeparator = Config.CsvColumnSeparator;

			// This list is separate from the column list, so "," may appear as a key in both
			// without clashing.
			_csvdecimalseparatorlist = new Dictionary<String, String>() {
				{ ".", String.Format(LngMng.GetString("BaseSeparatorPoint"), ".") },
				{ ",", String.Format(LngMng.GetString("BaseSeparatorComma"), ",") }
			};

			CsvDecimalSeparator = Config.CsvDecimalSeparator;

			// These five values go straight to backing fields with no RaisePropertyChanged, so
			// views already bound to their properties are not told of the new values here.
			_sommerdatapath = Config.MelvatoDataPath;
			_sommerdatafolder = Config.MelvatoDataFolder;
			_sommerdatadefault = Config.MelvatoDataDefault;
			_databaseratingcurve = Config.DatabaseRatingCurve;
			_showimporttqdatabase = Config.ShowImportTQDatabase;
		}

		#endregion
	}
}
