using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Models.Items.TQ;
using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
	/// <summary>
	/// Converter converts TQSensorObject to an "TQ-Amp28A7" or "TQ-Amp34RF" device name string
	/// </summary>
	public class TQSensorLabelValueConverter : MvxValueConverter<TQSensorObject, String>
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts TQSensorObject to an "TQ-Amp28A7" or "TQ-Amp34RF" device name string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		protected override String Convert(TQSensorObject value, Type targetType, Object parameter, CultureInfo culture)
		{
			// A null sensor or an amplifier type not listed below yields an empty string.
			if (value != null)
			{
				string _sensorLabel;

				switch (value.AmplifierType)
				{
					case TQAmplifierTypes.TQAmpClassic:
						{
							// The label is built from the last four hex digits of the address,
							// upper case, with separators removed; for example "00:1a:7d:da:71:13"
							// gives "TQ-Amp 7113".
							_sensorLabel = value.BluetoothAddress.ToUpper();

							_sensorLabel = _sensorLabel.Replace(":", "");
							_sensorLabel = _sensorLabel.Replace("-", "");

							// Shorter addresses are kept whole, so Remove never gets a negative
							// count.
							if (_sensorLabel.Length > 4)
							{
								_sensorLabel = _sensorLabel.Remove(0, _sensorLabel.Length - 4);
							}

							_sensorLabel = String.Format("{0} {1}", "TQ-Amp", _sensorLabel);

							return _sensorLabel;
						}
					case TQAmplifierTypes.TQAmpV2:
						{
							// This amplifier is labeled by its device ID as hex instead of its
							// address.
							_sensorLabel = ValueHelper.UIntToHexStr(value.DeviceID, false);

							_sensorLabel = String.Format("{0} {1}", "TQ-Amp3", _sensorLabel);

							// A dye suffix is added only in fluorescence mode, e.g. "TQ-Amp3
							// <id>/F" for fluorescein; other dye modes add nothing.
							if (value.TQMeasurementMode == TQMeasurementModes.Fluorescence)
							{
								switch (value.FluorescenceMode)
								{
									case TQFluorescenceModes.Fluorescein:
										_sensorLabel = String.Format("{0}/{1}", _sensorLabel, "F");
										break;
									case TQFluorescenceModes.Rhodamine:
										_sensorLabel = String.Format("{0}/{1}", _sensorLabel, "R");
										break;
								}
							}

							return _sensorLabel;
						}
				}

			}

			return string.Empty;
		}

	}
}
