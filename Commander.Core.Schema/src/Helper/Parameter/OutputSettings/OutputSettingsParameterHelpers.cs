/*
 * Translates output-setting and radar-output enum values to and from the small byte codes a device
 * stores, picking the table by the schema's DeviceTypeID and, for some settings, by its SetupID or
 * ConfigID. Each setting has three parts: an encoder from enum to byte, a decoder from byte to
 * enum, and a string decoder that converts text to a byte, passing 255 as the second argument, and
 * then calls the byte decoder. Codes start at 1, and in every encoder table the highest code is
 * Unknown. When an encoder inside a table meets a value that has no case, it re-encodes the
 * setting's fallback, which costs one extra call. A decoder returns its fallback directly. For
 * protocol, measurement output and flow control, a device type outside the listed families encodes
 * as 1 and decodes as Unknown, while the radar-output settings fall through to a general table.
 * Two further methods turn impulse volume and impulse width options into numbers.
 */
using Commander.Core.Base.Helpers.Device;
using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Schema.Models;
using Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants;

namespace Commander.Core.Schema.Helper.Parameter.OutputSettings {
	/// <summary>
	/// <para>The class provides helper methods for the schema.</para>
	/// <para></para>
	/// <para>Die Klasse bietet Helfers-Methoden für das Schema an.</para>
	/// </summary>
	public static class OutputSettingsParameterHelpers {

		/// <summary>
		/// Encodes a protocol option for the schema's device. The outer switch picks the family by
		/// DeviceTypeID and the inner switch gives the code. DeviceTypeID is read before anything
		/// else, so schema must not be null. Example: Modbus gives 6 in the RX30 family and 3 on
		/// MAE. The MRL family has no case for Modbus, so it is re-encoded as Melvato and gives 1.
		/// </summary>
		public static byte OutputProtocolType(OutputSettingsParameterProtocolType outputprotocoltype, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					// Codes in this family run from 1 to 8, with Unknown as 8. Only this table has
					// codes for the three CompatibleRQ24 options and a separate code for
					// MelvatoOld.
					switch (outputprotocoltype) {
						case Constants.OutputSettingsParameterProtocolType.Melvato:
						case Constants.OutputSettingsParameterProtocolType.MelvatoNew:
							// Melvato and MelvatoNew share code 1 in this family, and code 1
							// decodes to MelvatoNew, so a Melvato setting comes back as
							// MelvatoNew after a round trip.
							return 1;
						case Constants.OutputSettingsParameterProtocolType.Standard: 
							return 2;
						case Constants.OutputSettingsParameterProtocolType.CompatibleRQ24_A: 
							return 3;
						case Constants.OutputSettingsParameterProtocolType.CompatibleRQ24_B: 
							return 4;
						case Constants.OutputSettingsParameterProtocolType.CompatibleRQ24_C: 
							return 5;
						case Constants.OutputSettingsParameterProtocolType.Modbus: 
							return 6;
						case Constants.OutputSettingsParameterProtocolType.MelvatoOld: 
							return 7;
						case Constants.OutputSettingsParameterProtocolType.Unknown: 
							return 8;
						default: 
							// An option this family has no code for is re-encoded as Melvato,
							// which gives 1. The recursion ends only because Melvato has a case
							// here; a fallback without a case would recurse until the stack
							// overflows.
							return OutputProtocolType(Constants.OutputSettingsParameterProtocolType.Melvato, schema);
					}
				case DeviceConstants.DEV_BYTE_MRL6:
				case DeviceConstants.DEV_BYTE_MRL7:
				case DeviceConstants.DEV_BYTE_MRL8:
					// This family accepts only the Melvato variants, Standard and Unknown. Modbus
					// and the CompatibleRQ24 options reach the default and are stored as 1.
					switch (outputprotocoltype) {
						case Constants.OutputSettingsParameterProtocolType.Melvato:
						case Constants.OutputSettingsParameterProtocolType.MelvatoNew:
						case Constants.OutputSettingsParameterProtocolType.MelvatoOld:
							// All three Melvato variants collapse to 1 here, and 1 decodes to
							// plain Melvato, so the variant is lost on a round trip.
							return 1;
						case Constants.OutputSettingsParameterProtocolType.Standard:
							return 2;
						case Constants.OutputSettingsParameterProtocolType.Unknown:
							return 3;
						default:
							return OutputProtocolType(Constants.OutputSettingsParameterProtocolType.Melvato, schema);
					}
				case DeviceConstants.DEV_BYTE_MAE:
					// MAE adds Modbus as 3 and moves Unknown to 4. The CompatibleRQ24 options have
					// no case here and fall back to 1.
					switch (outputprotocoltype) {
						case Constants.OutputSettingsParameterProtocolType.Melvato:
						case Constants.OutputSettingsParameterProtocolType.MelvatoNew:
						case Constants.OutputSettingsParameterProtocolType.MelvatoOld:
							return 1;
						case Constants.OutputSettingsParameterProtocolType.Standard: 
							return 2;
						case Constants.OutputSettingsParameterProtocolType.Modbus: 
							return 3;
						case Constants.OutputSettingsParameterProtocolType.Unknown: 
							return 4;
						default: 
							return OutputProtocolType(Constants.OutputSettingsParameterProtocolType.Melvato, schema);
					}
				// Device types outside the three families get 1 whatever the option, with no
				// recursion.
				default:
					return 1;
			}
		}

		/// <summary>
		/// Decodes a stored protocol code for the schema's device, using the same family split as
		/// the encoder. Codes a family does not list come back as Melvato, while a device type
		/// outside all families gives Unknown for every code. Example: code 6 is Modbus in the RX30
		/// family, but on MRL, where only 1 to 3 exist, it falls to Melvato.
		/// </summary>
		public static OutputSettingsParameterProtocolType OutputProtocolType(byte id, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					// Code 1 reads as MelvatoNew here and code 7 as MelvatoOld, so plain Melvato
					// is the only Melvato variant with no code of its own in this family.
					switch (id) {
						case 1:
							// This family decodes 1 as MelvatoNew, the others as Melvato.
							return OutputSettingsParameterProtocolType.MelvatoNew;
						case 2:
							return OutputSettingsParameterProtocolType.Standard;
						case 3:
							return OutputSettingsParameterProtocolType.CompatibleRQ24_A;
						case 4: 
							return OutputSettingsParameterProtocolType.CompatibleRQ24_B;
						case 5: 
							return OutputSettingsParameterProtocolType.CompatibleRQ24_C;
						case 6: 
							return OutputSettingsParameterProtocolType.Modbus;
						case 7: 
							return OutputSettingsParameterProtocolType.MelvatoOld;
						case 8: 
							return OutputSettingsParameterProtocolType.Unknown;
						default:
							// Unlisted codes decode to Melvato, which then encodes as 1, not as
							// the code that was read.
							return OutputSettingsParameterProtocolType.Melvato;
					}
				case DeviceConstants.DEV_BYTE_MRL6:
				case DeviceConstants.DEV_BYTE_MRL7:
				case DeviceConstants.DEV_BYTE_MRL8:
					// In this family, code 1 and every code outside 1 to 3 decode to Melvato, so
					// the encoder writes 1 for any of them.
					switch (id) {
						case 1:
							return OutputSettingsParameterProtocolType.Melvato;
						case 2:
							return OutputSettingsParameterProtocolType.Standard;
						case 3:
							return OutputSettingsParameterProtocolType.Unknown;
						default:
							return OutputSettingsParameterProtocolType.Melvato;
					}
				case DeviceConstants.DEV_BYTE_MAE:
					// On MAE, code 3 is Modbus, whereas the RX30 family uses 3 for
					// CompatibleRQ24_A. The same byte therefore names different options depending
					// on DeviceTypeID.
					switch (id) {
						case 1:
							return OutputSettingsParameterProtocolType.Melvato;
						case 2:
							return OutputSettingsParameterProtocolType.Standard; 
						case 3:
							return OutputSettingsParameterProtocolType.Modbus; 
						case 4: 
							return OutputSettingsParameterProtocolType.Unknown; 
						default: 
							return OutputSettingsParameterProtocolType.Melvato;
					}
				// An unlisted device type decodes every code, including 1, as Unknown, while the
				// encoder writes 1 for it.
				default:
					return OutputSettingsParameterProtocolType.Unknown;
			}
		}

		/// <summary>
		/// Converts the text with ValueHelper.StrToByte, passing 255 as the second argument, and
		/// then decodes it with the byte overload. No table in this class has a case for 255, so if
		/// the conversion yields 255 the result is the family fallback, for example Melvato in the
		/// RX30 family.
		/// </summary>
		public static OutputSettingsParameterProtocolType OutputProtocolType(string id, SchemaObject schema) {
			return OutputProtocolType(ValueHelper.StrToByte(id, 255), schema);
		}
		

		/// <summary>
		/// Encodes when measurements are output. In each family JustPerCommand is 1 and Unknown is
		/// 4, with three family-specific options in between. An option taken from another family's
		/// table is re-encoded as JustPerCommand. Example: MeasuredAutomatic gives 2 on MRL7, but
		/// on MAE it has no case and gives 1.
		/// </summary>
		public static byte OutputMeasurementOutput(OutputSettingsParameterMeasurementOutput outputmeasurementoutput, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					switch (outputmeasurementoutput) {
						case Constants.OutputSettingsParameterMeasurementOutput.JustPerCommand:
							return 1;
						case Constants.OutputSettingsParameterMeasurementOutput.AfterMeasurement:
							return 2;
						case Constants.OutputSettingsParameterMeasurementOutput.PositiveTRIGSlope: 
							return 3;
						case Constants.OutputSettingsParameterMeasurementOutput.Unknown: 
							return 4;
						default: 
							return OutputMeasurementOutput(Constants.OutputSettingsParameterMeasurementOutput.JustPerCommand, schema);
					}
				// MRL uses codes 2 and 3 for MeasuredAutomatic and StorageAutomatic.
				// AfterMeasurement and PositiveTRIGSlope have no case here and fall back to 1.
				case DeviceConstants.DEV_BYTE_MRL6:
				case DeviceConstants.DEV_BYTE_MRL7:
				case DeviceConstants.DEV_BYTE_MRL8:
					switch (outputmeasurementoutput) {
						case Constants.OutputSettingsParameterMeasurementOutput.JustPerCommand:
							return 1;
						case Constants.OutputSettingsParameterMeasurementOutput.MeasuredAutomatic:
							return 2;
						case Constants.OutputSettingsParameterMeasurementOutput.StorageAutomatic:
							return 3;
						case Constants.OutputSettingsParameterMeasurementOutput.Unknown:
							return 4;
						default:
							return OutputMeasurementOutput(Constants.OutputSettingsParameterMeasurementOutput.JustPerCommand, schema);
					}
				case DeviceConstants.DEV_BYTE_MAE:
					// MAE uses codes 2 and 3 for the push options. MeasuredAutomatic and
					// StorageAutomatic have no case here and fall back to 1.
					switch (outputmeasurementoutput) {
						case Constants.OutputSettingsParameterMeasurementOutput.JustPerCommand:
							return 1;
						case Constants.OutputSettingsParameterMeasurementOutput.MeasuredValuesPush:
							return 2;
						case Constants.OutputSettingsParameterMeasurementOutput.StorageValuesPush:
							return 3;
						case Constants.OutputSettingsParameterMeasurementOutput.Unknown:
							return 4;
						default:
							return OutputMeasurementOutput(Constants.OutputSettingsParameterMeasurementOutput.JustPerCommand, schema);
					}
				// Unlisted device types get 1 without the option being checked.
				default:
					return 1;
			}
		}

		/// <summary>
		/// Decodes a measurement-output code with the same per-family tables. In every listed
		/// family, codes 0 and 5 to 255 decode to JustPerCommand, and an unlisted device type gives
		/// Unknown. Example: code 2 decodes to AfterMeasurement on RXEX, MeasuredAutomatic on MRL8
		/// and MeasuredValuesPush on MAE.
		/// </summary>
		public static OutputSettingsParameterMeasurementOutput OutputMeasurementOutput(byte id, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					switch (id) {
						case 1:
							return OutputSettingsParameterMeasurementOutput.JustPerCommand;
						case 2:
							return OutputSettingsParameterMeasurementOutput.AfterMeasurement;
						case 3:
							return OutputSettingsParameterMeasurementOutput.PositiveTRIGSlope;
						case 4: 
							return OutputSettingsParameterMeasurementOutput.Unknown;
						default: 
							return OutputSettingsParameterMeasurementOutput.JustPerCommand;
					}
				case DeviceConstants.DEV_BYTE_MRL6:
				case DeviceConstants.DEV_BYTE_MRL7:
				case DeviceConstants.DEV_BYTE_MRL8:
					switch (id) {
						case 1:
							return OutputSettingsParameterMeasurementOutput.JustPerCommand;
						case 2:
							return OutputSettingsParameterMeasurementOutput.MeasuredAutomatic;
						case 3:
							return OutputSettingsParameterMeasurementOutput.StorageAutomatic;
						case 4:
							return OutputSettingsParameterMeasurementOutput.Unknown;
						default:
							return OutputSettingsParameterMeasurementOutput.JustPerCommand;
					}
				case DeviceConstants.DEV_BYTE_MAE:
					switch (id) {
						case 1:
							return OutputSettingsParameterMeasurementOutput.JustPerCommand;
						case 2:
							return OutputSettingsParameterMeasurementOutput.MeasuredValuesPush;
						case 3:
							return OutputSettingsParameterMeasurementOutput.StorageValuesPush;
						case 4:
							return OutputSettingsParameterMeasurementOutput.Unknown;
						default:
							return OutputSettingsParameterMeasurementOutput.JustPerCommand;
					}
				default:
					return OutputSettingsParameterMeasurementOutput.Unknown;
			}
		}

		/// <summary>
		/// A 255 from StrToByte falls into every family's default, so it becomes JustPerCommand, or
		/// Unknown for an unlisted device type.
		/// </summary>
		public static OutputSettingsParameterMeasurementOutput OutputMeasurementOutput(string id, SchemaObject schema) {
			return OutputMeasurementOutput(ValueHelper.StrToByte(id, 255), schema);
		}


		/// <summary>
		/// Encodes the information selection with one table whose codes are the same for every
		/// device type. MainValues is 1, SpecialValues 2, AnalysisValues 3 and Unknown 4. Any other
		/// value is re-encoded as MainValues and gives 1.
		/// </summary>
		public static byte OutputInformation(OutputSettingsParameterInformation outputinformation, SchemaObject schema) {
			switch (outputinformation) {
				case Constants.OutputSettingsParameterInformation.MainValues:
					return 1;
				case Constants.OutputSettingsParameterInformation.SpecialValues:
					return 2;
				case Constants.OutputSettingsParameterInformation.AnalysisValues:
					return 3;
				case Constants.OutputSettingsParameterInformation.Unknown:
					return 4;
				default:
					return OutputInformation(Constants.OutputSettingsParameterInformation.MainValues, schema);
			}
		}

		/// <summary>
		/// Codes 1 to 4 map back one to one. Code 0 and anything above 4 give MainValues, so
		/// encoding the result yields 1.
		/// </summary>
		public static OutputSettingsParameterInformation OutputInformation(byte id, SchemaObject schema) {
			switch (id) {
				case 1:
					return OutputSettingsParameterInformation.MainValues;
				case 2:
					return OutputSettingsParameterInformation.SpecialValues;
				case 3:
					return OutputSettingsParameterInformation.AnalysisValues;
				case 4:
					return OutputSettingsParameterInformation.Unknown;
				default:
					return OutputSettingsParameterInformation.MainValues;
			}
		}

		/// <summary>
		/// 255 has no case in the byte decoder, so a 255 from StrToByte decodes as MainValues.
		/// </summary>
		public static OutputSettingsParameterInformation OutputInformation(string id, SchemaObject schema) {
			return OutputInformation(ValueHelper.StrToByte(id, 255), schema);
		}


		/// <summary>
		/// Encodes the wakeup sequence with a fixed table that runs from Off as 1 to Unknown as 5.
		/// The fallback is Prefix, not the first entry, so a value without a case is re-encoded as
		/// Prefix and gives 3.
		/// </summary>
		public static byte OutputWakeupSequence(OutputSettingsParameterWakeupSequence outputwakeupsequence, SchemaObject schema) {
			switch (outputwakeupsequence) {
				case Constants.OutputSettingsParameterWakeupSequence.Off:
					return 1;
				case Constants.OutputSettingsParameterWakeupSequence.Sync:
					return 2;
				case Constants.OutputSettingsParameterWakeupSequence.Prefix:
					return 3;
				case Constants.OutputSettingsParameterWakeupSequence.PrefixSync:
					return 4;
				case Constants.OutputSettingsParameterWakeupSequence.Unknown:
					return 5;
				default:
					return OutputWakeupSequence(Constants.OutputSettingsParameterWakeupSequence.Prefix, schema);
			}
		}

		/// <summary>
		/// The decoder uses the same fallback: codes 0 and 6 to 255 give Prefix, so an out-of-table
		/// code comes back as 3 rather than as Off.
		/// </summary>
		public static OutputSettingsParameterWakeupSequence OutputWakeupSequence(byte id, SchemaObject schema) {
			switch (id) {
				case 1:
					return OutputSettingsParameterWakeupSequence.Off;
				case 2:
					return OutputSettingsParameterWakeupSequence.Sync;
				case 3:
					return OutputSettingsParameterWakeupSequence.Prefix;
				case 4:
					return OutputSettingsParameterWakeupSequence.PrefixSync;
				case 5:
					return OutputSettingsParameterWakeupSequence.Unknown;
				default:
					return OutputSettingsParameterWakeupSequence.Prefix;
			}
		}

		/// <summary>
		/// A 255 from the conversion lands in the default and decodes as Prefix.
		/// </summary>
		public static OutputSettingsParameterWakeupSequence OutputWakeupSequence(string id, SchemaObject schema) {
			return OutputWakeupSequence(ValueHelper.StrToByte(id, 255), schema);
		}

		/// <summary>
		/// Encodes the parity and stop-bit combination with one table for all device types, where
		/// Unknown is 5. Any value without a case is re-encoded as NoParityOneStopBit and gives 1.
		/// </summary>
		public static byte ParityStopBits(OutputSettingsParameterParityStopBits paritystopbits, SchemaObject schema) {
			switch (paritystopbits) {
				case Constants.OutputSettingsParameterParityStopBits.NoParityOneStopBit:
					return 1;
				case Constants.OutputSettingsParameterParityStopBits.NoParityTwoStopBits:
					return 2;
				case Constants.OutputSettingsParameterParityStopBits.EvenParityOneStopBit:
					return 3;
				case Constants.OutputSettingsParameterParityStopBits.OddParityOneStopBit:
					return 4;
				case Constants.OutputSettingsParameterParityStopBits.Unknown:
					return 5;
				default:
					return ParityStopBits(Constants.OutputSettingsParameterParityStopBits.NoParityOneStopBit, schema);
			}
		}

		/// <summary>
		/// This is the inverse of the encoder. Out-of-range codes, including 0, decode to
		/// NoParityOneStopBit, which the encoder then writes as 1.
		/// </summary>
		public static OutputSettingsParameterParityStopBits ParityStopBits(byte id, SchemaObject schema) {
			switch (id) {
				case 1:
					return OutputSettingsParameterParityStopBits.NoParityOneStopBit;
				case 2:
					return OutputSettingsParameterParityStopBits.NoParityTwoStopBits;
				case 3:
					return OutputSettingsParameterParityStopBits.EvenParityOneStopBit;
				case 4:
					return OutputSettingsParameterParityStopBits.OddParityOneStopBit;
				case 5:
					return OutputSettingsParameterParityStopBits.Unknown;
				default:
					return OutputSettingsParameterParityStopBits.NoParityOneStopBit;
			}
		}

		/// <summary>
		/// As with the other string overloads, a 255 from StrToByte has no case and decodes as
		/// NoParityOneStopBit.
		/// </summary>
		public static OutputSettingsParameterParityStopBits ParityStopBits(string id, SchemaObject schema) {
			return ParityStopBits(ValueHelper.StrToByte(id, 255), schema);
		}

		/// <summary>
		/// Encodes flow control. The table depends on the device family and, for the RX30 and MAE
		/// families, on whether SetupID reaches a family-specific threshold. The fallback to Off
		/// re-reads DeviceTypeID and SetupID from the same schema, so it lands in the same branch
		/// and returns 1. MRL uses its own options; XonXoff, RTSCTS and RTSlow have no case in the
		/// other families.
		/// </summary>
		public static byte FlowControl(OutputSettingsParameterFlowControl flowcontrol, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					// At or above 24303 the table has four options and Unknown is 5. Below it,
					// DFMRC and DFMTM have no case and are stored as 1, and Unknown becomes 3.
					// Example: DFMTM gives 4 with SetupID 24303 and 1 with 24302.
					if (schema.SetupID >= 24303) {
						switch (flowcontrol) {
							case Constants.OutputSettingsParameterFlowControl.Off:
								return 1;
							case Constants.OutputSettingsParameterFlowControl.XoffXonBlocking:
								return 2;
							case Constants.OutputSettingsParameterFlowControl.DFMRC:
								return 3;
							case Constants.OutputSettingsParameterFlowControl.DFMTM:
								return 4;
							case Constants.OutputSettingsParameterFlowControl.Unknown:
								return 5;
							default:
								return FlowControl(Constants.OutputSettingsParameterFlowControl.Off, schema);
						}
					} else {
						switch (flowcontrol) {
							case Constants.OutputSettingsParameterFlowControl.Off:
								return 1;
							case Constants.OutputSettingsParameterFlowControl.XoffXonBlocking:
								return 2;
							case Constants.OutputSettingsParameterFlowControl.Unknown:
								return 3;
							default:
								return FlowControl(Constants.OutputSettingsParameterFlowControl.Off, schema);
						}
					}
				case DeviceConstants.DEV_BYTE_MAE:
					// The split works as in the RX30 family but with 32101 as the threshold: DFMRC
					// gives 3 at SetupID 32101 and 1 at 32100.
					if (schema.SetupID >= 32101) {
						switch (flowcontrol) {
							case Constants.OutputSettingsParameterFlowControl.Off:
								return 1;
							case Constants.OutputSettingsParameterFlowControl.XoffXonBlocking:
								return 2;
							case Constants.OutputSettingsParameterFlowControl.DFMRC:
								return 3;
							case Constants.OutputSettingsParameterFlowControl.DFMTM:
								return 4;
							case Constants.OutputSettingsParameterFlowControl.Unknown:
								return 5;
							default:
								return FlowControl(Constants.OutputSettingsParameterFlowControl.Off, schema);
						}
					} else {
						switch (flowcontrol) {
							case Constants.OutputSettingsParameterFlowControl.Off:
								return 1;
							case Constants.OutputSettingsParameterFlowControl.XoffXonBlocking:
								return 2;
							case Constants.OutputSettingsParameterFlowControl.Unknown:
								return 3;
							default:
								return FlowControl(Constants.OutputSettingsParameterFlowControl.Off, schema);
						}
					}
				case DeviceConstants.DEV_BYTE_MRL6:
				case DeviceConstants.DEV_BYTE_MRL7:
				case DeviceConstants.DEV_BYTE_MRL8:
					// On MRL, code 2 is XonXoff. XoffXonBlocking, DFMRC and DFMTM have no case
					// here and fall back to 1.
					switch (flowcontrol) {
						case Constants.OutputSettingsParameterFlowControl.Off:
							return 1;
						case Constants.OutputSettingsParameterFlowControl.XonXoff:
							return 2;
						case Constants.OutputSettingsParameterFlowControl.RTSCTS:
							return 3;
						case Constants.OutputSettingsParameterFlowControl.RTSlow:
							return 4;
						case Constants.OutputSettingsParameterFlowControl.Unknown:
							return 5;
						default:
							return FlowControl(Constants.OutputSettingsParameterFlowControl.Off, schema);
					}
				// An unlisted device type gets 1 for every option.
				default:
					return 1;
			}
		}

		/// <summary>
		/// Decodes flow control with the same family and SetupID split as the encoder. In the RX30
		/// and MAE tables, only 1 to 4 (or 1 and 2 below the threshold) have cases, and every other
		/// code, 0 included, decodes to Off. MRL also lists 5 as Unknown, and an unlisted device
		/// type gives Unknown. Example: code 3 on MAE decodes to DFMRC at SetupID 32101 and to Off
		/// at 32100.
		/// </summary>
		public static OutputSettingsParameterFlowControl FlowControl(byte id, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					if (schema.SetupID >= 24303) {
						switch (id) {
							case 1:
								return OutputSettingsParameterFlowControl.Off;
							case 2:
								return OutputSettingsParameterFlowControl.XoffXonBlocking;
							case 3:
								return OutputSettingsParameterFlowControl.DFMRC;
							case 4:
								return OutputSettingsParameterFlowControl.DFMTM;
							default:
								return OutputSettingsParameterFlowControl.Off;
						}
					} else {
						switch (id) {
							case 1:
								return OutputSettingsParameterFlowControl.Off;
							case 2:
								return OutputSettingsParameterFlowControl.XoffXonBlocking;
							default:
								return OutputSettingsParameterFlowControl.Off;
						}
					}
				case DeviceConstants.DEV_BYTE_MAE:
					if (schema.SetupID >= 32101) {
						switch (id) {
							case 1:
								return OutputSettingsParameterFlowControl.Off;
							case 2:
								return OutputSettingsParameterFlowControl.XoffXonBlocking;
							case 3:
								return OutputSettingsParameterFlowControl.DFMRC;
							case 4:
								return OutputSettingsParameterFlowControl.DFMTM;
							default:
								return OutputSettingsParameterFlowControl.Off;
						}
					} else {
						switch (id) {
							case 1:
								return OutputSettingsParameterFlowControl.Off;
							case 2:
								return OutputSettingsParameterFlowControl.XoffXonBlocking;
							default:
								return OutputSettingsParameterFlowControl.Off;
						}
					}
				case DeviceConstants.DEV_BYTE_MRL6:
				case DeviceConstants.DEV_BYTE_MRL7:
				case DeviceConstants.DEV_BYTE_MRL8:
					switch (id) {
						case 1:
							return OutputSettingsParameterFlowControl.Off;
						case 2:
							return OutputSettingsParameterFlowControl.XonXoff;
						case 3:
							return OutputSettingsParameterFlowControl.RTSCTS;
						case 4:
							return OutputSettingsParameterFlowControl.RTSlow;
						case 5:
							return OutputSettingsParameterFlowControl.Unknown;
						default:
							return OutputSettingsParameterFlowControl.Off;
					}
				default:
					return OutputSettingsParameterFlowControl.Unknown;
			}
		}

		/// <summary>
		/// A 255 from StrToByte decodes as Off in the three listed families and as Unknown
		/// otherwise.
		/// </summary>
		public static OutputSettingsParameterFlowControl FlowControl(string id, SchemaObject schema) {
			return FlowControl(ValueHelper.StrToByte(id, 255), schema);
		}


		/// <summary>
		/// Extension method that encodes the analog output status. When the RX30 family has
		/// ConfigID 10, there is no Trigger code: Off is 1, AlwaysOn 2 and Unknown 3, and Trigger
		/// is re-encoded as AlwaysOn, giving 2. With any other ConfigID, Trigger is 2 and AlwaysOn
		/// is 3.
		/// </summary>
		public static byte AnalogOutputStatus(this RadarOutputParameterAnalogOutputStatus analogoutputstatus, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					// The ConfigID check sits inside the family case, so ConfigID matters only for
					// RX30, RXEX and RXFW4 devices.
					if (schema.ConfigID == 10) {
						switch (analogoutputstatus) {
							case RadarOutputParameterAnalogOutputStatus.Off:
								return 1;
							case RadarOutputParameterAnalogOutputStatus.AlwaysOn:
								return 2;
							case RadarOutputParameterAnalogOutputStatus.Unknown:
								return 3;
							default:
								return AnalogOutputStatus(RadarOutputParameterAnalogOutputStatus.AlwaysOn, schema);
						}
					} else {
						switch (analogoutputstatus) {
							case RadarOutputParameterAnalogOutputStatus.Off:
								return 1;
							case RadarOutputParameterAnalogOutputStatus.Trigger:
								return 2;
							case RadarOutputParameterAnalogOutputStatus.AlwaysOn:
								return 3;
							case RadarOutputParameterAnalogOutputStatus.Unknown:
								return 4;
							default:
								return AnalogOutputStatus(RadarOutputParameterAnalogOutputStatus.AlwaysOn, schema);
						}
					}
				// Every other device type, MRL and MAE included, uses the general four-code table.
				// Its fallback is Off rather than AlwaysOn, so a value without a case gives 1
				// here.
				default:
					switch (analogoutputstatus) {
						case RadarOutputParameterAnalogOutputStatus.Off:
							return 1;
						case RadarOutputParameterAnalogOutputStatus.Trigger:
							return 2;
						case RadarOutputParameterAnalogOutputStatus.AlwaysOn:
							return 3;
						case RadarOutputParameterAnalogOutputStatus.Unknown:
							return 4;
						default:
							return AnalogOutputStatus(RadarOutputParameterAnalogOutputStatus.Off, schema);
					}
			}
		}

		/// <summary>
		/// Decodes an analog output status byte; as an extension on byte it can be called as
		/// code.AnalogOutputStatus(schema). Code 2 means AlwaysOn when the RX30 family has ConfigID
		/// 10 and Trigger otherwise. Out-of-range codes give AlwaysOn in the RX30 family and Off
		/// for other device types.
		/// </summary>
		public static RadarOutputParameterAnalogOutputStatus AnalogOutputStatus(this byte id, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					if (schema.ConfigID == 10) {
						switch (id) {
							case 1:
								return RadarOutputParameterAnalogOutputStatus.Off;
							case 2:
								return RadarOutputParameterAnalogOutputStatus.AlwaysOn;
							case 3:
								return RadarOutputParameterAnalogOutputStatus.Unknown;
							default:
								return RadarOutputParameterAnalogOutputStatus.AlwaysOn;
						}
					} else {
						switch (id) {
							case 1:
								return RadarOutputParameterAnalogOutputStatus.Off;
							case 2:
								return RadarOutputParameterAnalogOutputStatus.Trigger;
							case 3:
								return RadarOutputParameterAnalogOutputStatus.AlwaysOn;
							case 4:
								return RadarOutputParameterAnalogOutputStatus.Unknown;
							default:
								return RadarOutputParameterAnalogOutputStatus.AlwaysOn;
						}
					}
				default:
					switch (id) {
						case 1:
							return RadarOutputParameterAnalogOutputStatus.Off;
						case 2:
							return RadarOutputParameterAnalogOutputStatus.Trigger;
						case 3:
							return RadarOutputParameterAnalogOutputStatus.AlwaysOn;
						case 4:
							return RadarOutputParameterAnalogOutputStatus.Unknown;
						default:
							return RadarOutputParameterAnalogOutputStatus.Off;
					}
			}
		}

		/// <summary>
		/// The string extension converts with StrToByte, 255 as the second argument, and calls the
		/// byte overload. 255 reaches the default, so it decodes as AlwaysOn in the RX30 family and
		/// as Off elsewhere.
		/// </summary>
		public static RadarOutputParameterAnalogOutputStatus AnalogOutputStatus(this string id, SchemaObject schema) {
			return AnalogOutputStatus(ValueHelper.StrToByte(id, 255), schema);
		}


		/// <summary>
		/// Encodes the digital output function. The RX30 family has no Off code: LimitMonitor is 1,
		/// ImpulseOutput 2 and Unknown 3, and Off falls back to ImpulseOutput, giving 2. Other
		/// device types add Off as 1 and shift the rest up by one, so LimitMonitor is 2 there.
		/// </summary>
		public static byte DigitalOutputStatus(this RadarOutputParameterDigitalOutputFunction digitaloutputfunction, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					switch (digitaloutputfunction) {
						case RadarOutputParameterDigitalOutputFunction.LimitMonitor:
							return 1;
						case RadarOutputParameterDigitalOutputFunction.ImpulseOutput:
							return 2;
						case RadarOutputParameterDigitalOutputFunction.Unknown:
							return 3;
						default:
							return DigitalOutputStatus(RadarOutputParameterDigitalOutputFunction.ImpulseOutput, schema);
					}
				default:
					switch (digitaloutputfunction) {
						case RadarOutputParameterDigitalOutputFunction.Off:
							return 1;
						case RadarOutputParameterDigitalOutputFunction.LimitMonitor:
							return 2;
						case RadarOutputParameterDigitalOutputFunction.ImpulseOutput:
							return 3;
						case RadarOutputParameterDigitalOutputFunction.Unknown:
							return 4;
						default:
							return DigitalOutputStatus(RadarOutputParameterDigitalOutputFunction.Off, schema);
					}
			}
		}

		/// <summary>
		/// The decoder mirrors the encoder. In the RX30 family, code 1 is LimitMonitor and unlisted
		/// codes give ImpulseOutput. Elsewhere, code 1 is Off and unlisted codes give Off, so the
		/// same byte names different functions depending on DeviceTypeID.
		/// </summary>
		public static RadarOutputParameterDigitalOutputFunction DigitalOutputStatus(this byte id, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					switch (id) {
						case 1:
							return RadarOutputParameterDigitalOutputFunction.LimitMonitor;
						case 2:
							return RadarOutputParameterDigitalOutputFunction.ImpulseOutput;
						case 3:
							return RadarOutputParameterDigitalOutputFunction.Unknown;
						default:
							return RadarOutputParameterDigitalOutputFunction.ImpulseOutput;
					}
				default:
					switch (id) {
						case 1:
							return RadarOutputParameterDigitalOutputFunction.Off;
						case 2:
							return RadarOutputParameterDigitalOutputFunction.LimitMonitor;
						case 3:
							return RadarOutputParameterDigitalOutputFunction.ImpulseOutput;
						case 4:
							return RadarOutputParameterDigitalOutputFunction.Unknown;
						default:
							return RadarOutputParameterDigitalOutputFunction.Off;
					}
			}
		}

		/// <summary>
		/// A 255 from StrToByte decodes as ImpulseOutput in the RX30 family and as Off elsewhere.
		/// </summary>
		public static RadarOutputParameterDigitalOutputFunction DigitalOutputStatus(this string id, SchemaObject schema) {
			return DigitalOutputStatus(ValueHelper.StrToByte(id, 255), schema);
		}


		/// <summary>
		/// Encodes the limit type. Both branches hold the same table (Overrun 1, Underrun 2,
		/// Unknown 3), and values without a case fall back to Overrun. The device check still reads
		/// DeviceTypeID, so schema must not be null.
		/// </summary>
		public static byte DigitalOutputLimitType(this RadarOutputParameterDigitalOutputLimitType digitaloutputlimittype, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					switch (digitaloutputlimittype) {
						case RadarOutputParameterDigitalOutputLimitType.Overrun:
							return 1;
						case RadarOutputParameterDigitalOutputLimitType.Underrun:
							return 2;
						case RadarOutputParameterDigitalOutputLimitType.Unknown:
							return 3;
						default:
							return DigitalOutputLimitType(RadarOutputParameterDigitalOutputLimitType.Overrun, schema);
					}
				default:
					switch (digitaloutputlimittype) {
						case RadarOutputParameterDigitalOutputLimitType.Overrun:
							return 1;
						case RadarOutputParameterDigitalOutputLimitType.Underrun:
							return 2;
						case RadarOutputParameterDigitalOutputLimitType.Unknown:
							return 3;
						default:
							return DigitalOutputLimitType(RadarOutputParameterDigitalOutputLimitType.Overrun, schema);
					}
			}
		}

		/// <summary>
		/// Codes 1 to 3 map one to one for every device type, and any other code gives Overrun.
		/// </summary>
		public static RadarOutputParameterDigitalOutputLimitType DigitalOutputLimitType(this byte id, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					switch (id) {
						case 1:
							return RadarOutputParameterDigitalOutputLimitType.Overrun;
						case 2:
							return RadarOutputParameterDigitalOutputLimitType.Underrun;
						case 3:
							return RadarOutputParameterDigitalOutputLimitType.Unknown;
						default:
							return RadarOutputParameterDigitalOutputLimitType.Overrun;
					}
				default:
					switch (id) {
						case 1:
							return RadarOutputParameterDigitalOutputLimitType.Overrun;
						case 2:
							return RadarOutputParameterDigitalOutputLimitType.Underrun;
						case 3:
							return RadarOutputParameterDigitalOutputLimitType.Unknown;
						default:
							return RadarOutputParameterDigitalOutputLimitType.Overrun;
					}
			}
		}

		/// <summary>
		/// A 255 from StrToByte decodes as Overrun.
		/// </summary>
		public static RadarOutputParameterDigitalOutputLimitType DigitalOutputLimitType(this string id, SchemaObject schema) {
			return DigitalOutputLimitType(ValueHelper.StrToByte(id, 255), schema);
		}


		/// <summary>
		/// Encodes the impulse volume. The RX30 family has no code for Impulse001, so its codes
		/// start with Impulse01 as 1 and Unknown is 6; other device types start with Impulse001 as
		/// 1 and Unknown is 7. The fallbacks also differ: Impulse10 in the RX30 family and Impulse1
		/// elsewhere, both code 3. Example: Impulse001 on RXEX is re-encoded as Impulse10 and gives
		/// 3.
		/// </summary>
		public static byte DigitalOutputImpulseQuantity(this RadarOutputParameterDigitalOutputImpulseVolume digitaloutputimpulsequantity, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					switch (digitaloutputimpulsequantity) {
						case RadarOutputParameterDigitalOutputImpulseVolume.Impulse01:
							return 1;
						case RadarOutputParameterDigitalOutputImpulseVolume.Impulse1:
							return 2;
						case RadarOutputParameterDigitalOutputImpulseVolume.Impulse10:
							return 3;
						case RadarOutputParameterDigitalOutputImpulseVolume.Impulse100:
							return 4;
						case RadarOutputParameterDigitalOutputImpulseVolume.Impulse1000:
							return 5;
						case RadarOutputParameterDigitalOutputImpulseVolume.Unknown:
							return 6;
						default:
							return DigitalOutputImpulseQuantity(RadarOutputParameterDigitalOutputImpulseVolume.Impulse10, schema);
					}
				default:
					switch (digitaloutputimpulsequantity) {
						case RadarOutputParameterDigitalOutputImpulseVolume.Impulse001:
							return 1;
						case RadarOutputParameterDigitalOutputImpulseVolume.Impulse01:
							return 2;
						case RadarOutputParameterDigitalOutputImpulseVolume.Impulse1:
							return 3;
						case RadarOutputParameterDigitalOutputImpulseVolume.Impulse10:
							return 4;
						case RadarOutputParameterDigitalOutputImpulseVolume.Impulse100:
							return 5;
						case RadarOutputParameterDigitalOutputImpulseVolume.Impulse1000:
							return 6;
						case RadarOutputParameterDigitalOutputImpulseVolume.Unknown:
							return 7;
						default:
							return DigitalOutputImpulseQuantity(RadarOutputParameterDigitalOutputImpulseVolume.Impulse1, schema);
					}
			}
		}

		/// <summary>
		/// The decoder follows the same shift, so code 2 is Impulse1 in the RX30 family and
		/// Impulse01 elsewhere. Out-of-range codes give Impulse10 in the RX30 family and Impulse1
		/// elsewhere, and both encode back to 3.
		/// </summary>
		public static RadarOutputParameterDigitalOutputImpulseVolume DigitalOutputImpulseQuantity(this byte id, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					switch (id) {
						case 1:
							return RadarOutputParameterDigitalOutputImpulseVolume.Impulse01;
						case 2:
							return RadarOutputParameterDigitalOutputImpulseVolume.Impulse1;
						case 3:
							return RadarOutputParameterDigitalOutputImpulseVolume.Impulse10;
						case 4:
							return RadarOutputParameterDigitalOutputImpulseVolume.Impulse100;
						case 5:
							return RadarOutputParameterDigitalOutputImpulseVolume.Impulse1000;
						case 6:
							return RadarOutputParameterDigitalOutputImpulseVolume.Unknown;
						default:
							return RadarOutputParameterDigitalOutputImpulseVolume.Impulse10;
					}
				default:
					switch (id) {
						case 1:
							return RadarOutputParameterDigitalOutputImpulseVolume.Impulse001;
						case 2:
							return RadarOutputParameterDigitalOutputImpulseVolume.Impulse01;
						case 3:
							return RadarOutputParameterDigitalOutputImpulseVolume.Impulse1;
						case 4:
							return RadarOutputParameterDigitalOutputImpulseVolume.Impulse10;
						case 5:
							return RadarOutputParameterDigitalOutputImpulseVolume.Impulse100;
						case 6:
							return RadarOutputParameterDigitalOutputImpulseVolume.Impulse1000;
						case 7:
							return RadarOutputParameterDigitalOutputImpulseVolume.Unknown;
						default:
							return RadarOutputParameterDigitalOutputImpulseVolume.Impulse1;
					}
			}
		}

		/// <summary>
		/// A 255 from StrToByte decodes as Impulse10 in the RX30 family and as Impulse1 elsewhere.
		/// </summary>
		public static RadarOutputParameterDigitalOutputImpulseVolume DigitalOutputImpulseQuantity(this string id, SchemaObject schema) {
			return DigitalOutputImpulseQuantity(ValueHelper.StrToByte(id, 255), schema);
		}

		/// <summary>
		/// Overload without a schema that turns the volume option into its numeric factor, from
		/// 0.01 for Impulse001 to 1000 for Impulse1000. Unknown and any value without a case return
		/// 1, the same as Impulse1, so the result alone does not tell them apart.
		/// </summary>
		public static double DigitalOutputImpulseQuantity(this RadarOutputParameterDigitalOutputImpulseVolume digitaloutputimpulsequantity) {
			switch (digitaloutputimpulsequantity) {
				case Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseVolume.Impulse001:
					return 0.01;
				case Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseVolume.Impulse01:
					return 0.1;
				case Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseVolume.Impulse1:
					return 1;
				case Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseVolume.Impulse10:
					return 10;
				case Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseVolume.Impulse100:
					return 100;
				case Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseVolume.Impulse1000:
					return 1000;
				default:
					return 1;
			}
		}


		/// <summary>
		/// Encodes the impulse width. Both branches hold the same table (Width500ms 1, Width100ms
		/// 2, Width30ms 3, Unknown 4), and any other value is re-encoded as Width500ms, giving 1.
		/// </summary>
		public static byte DigitalOutputImpulseWidth(this RadarOutputParameterDigitalOutputImpulseWidth digitaloutputimpulsewidth, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					switch (digitaloutputimpulsewidth) {
						case RadarOutputParameterDigitalOutputImpulseWidth.Width500ms:
							return 1;
						case RadarOutputParameterDigitalOutputImpulseWidth.Width100ms:
							return 2;
						case RadarOutputParameterDigitalOutputImpulseWidth.Width30ms:
							return 3;
						case RadarOutputParameterDigitalOutputImpulseWidth.Unknown:
							return 4;
						default:
							return DigitalOutputImpulseWidth(RadarOutputParameterDigitalOutputImpulseWidth.Width500ms, schema);
					}
				default:
					switch (digitaloutputimpulsewidth) {
						case RadarOutputParameterDigitalOutputImpulseWidth.Width500ms:
							return 1;
						case RadarOutputParameterDigitalOutputImpulseWidth.Width100ms:
							return 2;
						case RadarOutputParameterDigitalOutputImpulseWidth.Width30ms:
							return 3;
						case RadarOutputParameterDigitalOutputImpulseWidth.Unknown:
							return 4;
						default:
							return DigitalOutputImpulseWidth(RadarOutputParameterDigitalOutputImpulseWidth.Width500ms, schema);
					}
			}
		}

		/// <summary>
		/// One table serves all device types, and codes outside 1 to 4 give Width500ms.
		/// </summary>
		public static RadarOutputParameterDigitalOutputImpulseWidth DigitalOutputImpulseWidth(this byte id, SchemaObject schema) {
			switch (schema.DeviceTypeID) {
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXEX:
				case DeviceConstants.DEV_BYTE_RXFW4:
					switch (id) {
						case 1:
							return RadarOutputParameterDigitalOutputImpulseWidth.Width500ms;
						case 2:
							return RadarOutputParameterDigitalOutputImpulseWidth.Width100ms;
						case 3:
							return RadarOutputParameterDigitalOutputImpulseWidth.Width30ms;
						case 4:
							return RadarOutputParameterDigitalOutputImpulseWidth.Unknown;
						default:
							return RadarOutputParameterDigitalOutputImpulseWidth.Width500ms;
					}
				default:
					switch (id) {
						case 1:
							return RadarOutputParameterDigitalOutputImpulseWidth.Width500ms;
						case 2:
							return RadarOutputParameterDigitalOutputImpulseWidth.Width100ms;
						case 3:
							return RadarOutputParameterDigitalOutputImpulseWidth.Width30ms;
						case 4:
							return RadarOutputParameterDigitalOutputImpulseWidth.Unknown;
						default:
							return RadarOutputParameterDigitalOutputImpulseWidth.Width500ms;
					}
			}
		}

		/// <summary>
		/// A 255 from StrToByte decodes as Width500ms.
		/// </summary>
		public static RadarOutputParameterDigitalOutputImpulseWidth DigitalOutputImpulseWidth(this string id, SchemaObject schema) {
			return DigitalOutputImpulseWidth(ValueHelper.StrToByte(id, 255), schema);
		}

		/// <summary>
		/// Turns the width option into a number: Width500ms gives 0.5, Width100ms 0.1 and Width30ms
		/// 0.03. Unknown has no case and gives 0.5, like Width500ms. Unlike the volume counterpart,
		/// this is not an extension method, so it is called as a plain static method.
		/// </summary>
		public static double RadarOutputParameterDigitalOutputImpulseWidthDuration(RadarOutputParameterDigitalOutputImpulseWidth digitaloutputimpulsewidth) {
			switch (digitaloutputimpulsewidth) {
				case Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseWidth.Width500ms:
					return 0.5;
				case Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseWidth.Width100ms:
					return 0.1;
				case Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseWidth.Width30ms:
					return 0.03;
				default:
					return 0.5;
			}
		}


		/// <summary>
		/// Encodes the digital output source with one table for all device types: MeasurementValue
		/// 1, StatisticValue 2, Unknown 3. Any other value is re-encoded as MeasurementValue and
		/// gives 1.
		/// </summary>
		public static byte DigitalOutputOutput(OutputSettingsParameterDigitalOutputOutput digitaloutputoutput, SchemaObject schema) {
			switch (digitaloutputoutput) {
				case Constants.OutputSettingsParameterDigitalOutputOutput.MeasurementValue:
					return 1;
				case Constants.OutputSettingsParameterDigitalOutputOutput.StatisticValue:
					return 2;
				case Constants.OutputSettingsParameterDigitalOutputOutput.Unknown:
					return 3;
				default:
					return DigitalOutputOutput(Constants.OutputSettingsParameterDigitalOutputOutput.MeasurementValue, schema);
			}
		}

		/// <summary>
		/// Codes other than 1 to 3 decode to MeasurementValue, the same fallback the encoder uses.
		/// </summary>
		public static OutputSettingsParameterDigitalOutputOutput DigitalOutputOutput(byte id, SchemaObject schema) {
			switch (id) {
				case 1:
					return OutputSettingsParameterDigitalOutputOutput.MeasurementValue;
				case 2:
					return OutputSettingsParameterDigitalOutputOutput.StatisticValue;
				case 3:
					return OutputSettingsParameterDigitalOutputOutput.Unknown;
				default:
					return OutputSettingsParameterDigitalOutputOutput.MeasurementValue;
			}
		}

		/// <summary>
		/// A 255 from StrToByte decodes as MeasurementValue.
		/// </summary>
		public static OutputSettingsParameterDigitalOutputOutput DigitalOutputOutput(string id, SchemaObject schema) {
			return DigitalOutputOutput(ValueHelper.StrToByte(id, 255), schema);
		}
	}
}
