using System;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;

namespace Commander.Core.Base.Helpers.Unit
{
    /// <summary>
    /// Unit list for volume.
    /// </summary>
    public class UnitVolumeList : UnitList
    {
        /// <summary>The instance.</summary>
        private static UnitVolumeList instance;

        /// <summary>Gets the unit.</summary>
        /// <value>The unit.</value>
        public string Unit
        {
            get
            {
                // Outside the TQ-Commander session this is Default, and Update registers only volume
                // units, so the fallbacks below apply.
                UnitTypes type = UnitTypeSession();
                if (UnitDictionary.ContainsKey(type))
                {
                    return UnitDictionary[type].Unit;
                }

                // Fallbacks are "", factor 1, offset 0 and 2 decimals, so an unregistered unit
                // leaves values unchanged.
                return "";
            }
        }
        /// <summary>Gets the factor.</summary>
        /// <value>The factor.</value>
        public double Factor
        {
            get
            {
                UnitTypes type = UnitTypeSession();
                if (UnitDictionary.ContainsKey(type))
                {
                    return UnitDictionary[type].Factor;
                }

                return 1;
            }
        }
        /// <summary>Gets the offset.</summary>
        /// <value>The offset.</value>
        public double Offset
        {
            get
            {
                UnitTypes type = UnitTypeSession();
                if (UnitDictionary.ContainsKey(type))
                {
                    return UnitDictionary[type].Offset;
                }

                return 0;
            }
        }
        /// <summary>Gets the decimal places.</summary>
        /// <value>The decimal places.</value>
        public int DecimalPlaces
        {
            get
            {
                UnitTypes type = UnitTypeSession();
                if (UnitDictionary.ContainsKey(type))
                {
                    return UnitDictionary[type].DecimalPlaces;
                }

                return 2;
            }
        }

        /// <summary>Gets the instance.</summary>
        /// <value>The instance.</value>
        public static UnitVolumeList Instance
        {
            get
            {
                // Created on first access. The constructor runs Update, so the unit set reflects
                // the session at that moment.
                if (instance == null)
                {
                    instance = new UnitVolumeList();
                }

                return instance;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitVolumeList"/> class.
        /// </summary>
        private UnitVolumeList()
        {
            Update();
        }

        /// <summary>Units the type session.</summary>
        /// <returns>.</returns>
        private UnitTypes UnitTypeSession()
        {
            ProgramSession program = ConfigObject.Instance.ProgramSession;
            // Only TQ-Commander has a configurable volume unit. Every other session reads Default.
            if (program == ProgramSession.TQ)
            {
                return Config.UnitTypeTQVolume;
            }

            return UnitTypes.NONE;
        }

        /// <summary>Values the from base as float.</summary>
        /// <param name="value">The value.</param>
        /// <returns>.</returns>
        public double ValueFromBaseAsFloat(double value)
        {
            return ValueFromBaseAsFloat(value, UnitTypeSession());
        }
        /// <summary>Values the from base as float.</summary>
        /// <param name="value">The value.</param>
        /// <returns>.</returns>
        public double ValueFromBaseAsFloat(string value)
        {
            return ValueFromBaseAsFloat(value, UnitTypeSession());
        }
        /// <summary>Values from base as string.</summary>
        /// <param name="value">The value.</param>
        /// <returns>.</returns>
        public string ValueFromBaseAsString(double value)
        {
            return ValueFromBaseAsString(value, UnitTypeSession(), false);
        }
        /// <summary>Values from base as string.</summary>
        /// <param name="value">The value.</param>
        /// <param name="trim">Trims the string.</param>
        /// <returns>.</returns>
        public string ValueFromBaseAsString(double value, bool trim)
        {
            return ValueFromBaseAsString(value, UnitTypeSession(), trim);
        }
        /// <summary>Values to base as float.</summary>
        /// <param name="value">The value.</param>
        /// <returns>.</returns>
        public double ValueToBaseAsFloat(double value)
        {
            return ValueToBaseAsFloat(value, UnitTypeSession());
        }

        /// <summary>Updates this instance.</summary>
        public void Update()
        {
            Type = UnitListTypes.Volume;
            // Clearing first lets Update run again without duplicate keys. Call it again after the
            // session or language changes, because both the labels and the unit set are read here.
            UnitDictionary.Clear();

            // The factor converts to cubic metres, so 5 l × 0.001 = 0.005 m³. These factors repeat
            // those in FactorOfType digit for digit; keep both in step.
            UnitDictionary.AddUnit(UnitTypes.VolumeM3, LngMng.GetString("UnitVolume_m3"), 1, 6);
            UnitDictionary.AddUnit(UnitTypes.VolumeL, LngMng.GetString("UnitVolume_l"), 0.0010000000000000002, 4);
            ProgramSession program = ConfigObject.Instance.ProgramSession;
            // TQ-Commander shows millilitres to 2 decimals and offers no cubic feet. Other sessions use
            // 1 decimal for millilitres and add ft³.
            if (program == ProgramSession.TQ)
            {
                UnitDictionary.AddUnit(UnitTypes.VolumeML, LngMng.GetString("UnitVolume_ml"), 1.0000000000000002e-06, 2);
            }
            else
            {
                UnitDictionary.AddUnit(UnitTypes.VolumeML, LngMng.GetString("UnitVolume_ml"), 1.0000000000000002e-06, 1);
                UnitDictionary.AddUnit(UnitTypes.VolumeFt3, LngMng.GetString("UnitVolume_ft3"), 0.028316846592000004, 5);
            }
        }

        /// <summary>Types the from factor.</summary>
        /// <param name="value">The value.</param>
        /// <returns>.</returns>
        public override UnitTypes TypeFromFactor(double value)
        {
            UnitTypes type = base.TypeFromFactor(value);
            if (type != UnitTypes.NONE)
            {
                return type;
            }

            // An unmatched factor resolves to litres, never Default.
            return UnitTypes.VolumeL;
        }
        /// <summary>Types from unit.</summary>
        /// <param name="value">The value.</param>
        /// <returns>.</returns>
        public override UnitTypes TypeFromUnit(string value)
        {
            // The base lookup runs first. The exact symbols below are tried before any
            // normalising.
            UnitTypes type = base.TypeFromUnit(value);
            if (type != UnitTypes.NONE)
            {
                return type;
            }

            switch (value)
            {
                case "l":
                    return UnitTypes.VolumeL;
                case "m³":
                    return UnitTypes.VolumeM3;
                case "ft³":
                    return UnitTypes.VolumeFt3;
                case "ac-ft":
                    return UnitTypes.VolumeAcFt;
                case "US gal":
                    return UnitTypes.VolumeUsGal;
                case "EN gal":
                    return UnitTypes.VolumeEnGal;
                case "ML":
                    return UnitTypes.VolumeMegal;
                default:
                    // Trims, lowercases and removes inner spaces, so " US Gal " becomes "usgal".
                    // Superscript ³ is unchanged by lowercasing.
                    value = value.Trim().ToLower().Replace(" ", "");
                    switch (value)
                    {
                        case "l":
                            return UnitTypes.VolumeL;
                        case "m^3":
                        case "m³":
                        case "m3":
                            return UnitTypes.VolumeM3;
                        case "ft³":
                        case "ft3":
                        case "ft^3":
                            return UnitTypes.VolumeFt3;
                        case "ac-ft":
                        case "ac.ft.":
                            return UnitTypes.VolumeAcFt;
                        case "usgal":
                        case "us.gal":
                        case "usgal.":
                        case "us.gal.":
                            return UnitTypes.VolumeUsGal;
                        case "engal":
                        case "en.gal":
                        case "engal.":
                        case "impgal":
                        case "en.gal.":
                        case "imp.gal":
                        case "impgal.":
                        case "imp.gal.":
                            return UnitTypes.VolumeEnGal;
                        case "ml":
                            return UnitTypes.VolumeML;
                        case "megal":
                            return UnitTypes.VolumeMegal;
                        default:
                            // Default tells callers the text named no known volume unit.
                            return UnitTypes.NONE;
                    }
            }
        }

        /// <summary>Factors the of type.</summary>
        /// <param name="type">The type.</param>
        /// <returns>.</returns>
        public override double FactorOfType(UnitTypes type)
        {
            // Only registered units take the base factor. Unregistered ones, such as acre-feet,
            // gallons, megalitres, and cubic feet under TQ-Commander, use the fixed table.
            if (UnitDictionary.ContainsKey(type))
            {
                return base.FactorOfType(type);
            }

            switch (type)
            {
                case UnitTypes.VolumeL:
                    return 0.0010000000000000002;
                case UnitTypes.VolumeML:
                    return 1.0000000000000002e-06;
                case UnitTypes.VolumeM3:
                    return 1;
                case UnitTypes.VolumeFt3:
                    return 0.028316846592000004;
                case UnitTypes.VolumeAcFt:
                    // 1 ac-ft = 1233.48 m³, so 2 ac-ft = 2466.96 m³.
                    return 1233.4818375475202;
                case UnitTypes.VolumeUsGal:
                    return 0.0037854117839999997;
                case UnitTypes.VolumeEnGal:
                    return 0.004546090000000002;
                case UnitTypes.VolumeMegal:
                    return 1000.0000000000002;
                default:
                    // An unknown type gets factor 1 and is treated as cubic metres.
                    return 1;
            }
        }

        /// <summary>Standards the unit of type.</summary>
        /// <param name="type">The type.</param>
        /// <returns>.</returns>
        public override string StandardUnitOfType(UnitTypes type)
        {
            // These symbols are not localized. They equal the exact-match strings in TypeFromUnit,
            // so l, m³, ft³, ac-ft, the gallons and ML map back to the same type.
            switch (type)
            {
                case UnitTypes.VolumeL:
                    return "l";
                case UnitTypes.VolumeML:
                    return "ml";
                case UnitTypes.VolumeM3:
                    return "m³";
                case UnitTypes.VolumeFt3:
                    return "ft³";
                case UnitTypes.VolumeAcFt:
                    return "ac-ft";
                case UnitTypes.VolumeUsGal:
                    return "US gal";
                case UnitTypes.VolumeEnGal:
                    return "EN gal";
                case UnitTypes.VolumeMegal:
                    return "ML";
                default:
                    return base.StandardUnitOfType(type);
            }
        }
    }
}
