/*
 * Shared roughness constants: display symbols for sand roughness, Strickler and Manning values,
 * numeric factors paired with each symbol, preset ks values for common surfaces, the decimal
 * places each symbol is shown with, and the separator text for a roughness drop-down list.
 */
namespace Commander.Core.Base.Helpers.Roughness
{
    public class RoughnessConstants
    {
        public const string SANDROUGHNESS_SYMBOL = "ks";
        public const string STRICKLER_SYMBOL = "kst";
        public const string MANNING_SYMBOL = "n";

        public const double SANDROUGHNESS_FACTOR = 0.001;
        public const double STRICKLER_26 = 26.0;
        public const double STRICKLER_6 = 6.0;
        public const double STRICKLER_1 = 1.0;
        public const double MANNING_FACTOR = 1.0;

        // Rauigkeit ks in m
        public const double ROUGHNESS_MIN = 0.00001;
        public const double ROUGHNESS_SAND = 0.05;
        public const double ROUGHNESS_GRAVEL = 0.1;
        public const double ROUGHNESS_BALLAST = 0.15;
        public const double ROUGHNESS_STONES = 0.25;
        public const double ROUGHNESS_PLASTER = 0.050000010000000004;
        public const double ROUGHNESS_CONCRETE_CLEAN = 0.002;
        public const double ROUGHNESS_CONCRETE_RAW = 0.01;
        public const double ROUGHNESS_BRICKWALL = 0.005;
        public const double ROUGHNESS_QUARRYSTONE = 0.02;
        public const double ROUGHNESS_NATURALSTONE = 0.10000001;

        /// <summary>
        /// These three presets sit apart from the surface group. Water is 0.0, so it is the only
        /// preset below ROUGHNESS_MIN.
        /// </summary>
        public const double ROUGHNESS_PLASTIC = 0.0001;
        public const double ROUGHNESS_SEDIMENT = 0.001;
        public const double ROUGHNESS_WATER = 0.0;

        //decimal places of roughness symbol
        public const int DECIMALPLACES_SANDROUGHNESS = 2;
        public const int DECIMALPLACES_STRICKLER = 2;
        /// <summary>
        /// Manning values get one more decimal place than sand roughness and Strickler values.
        /// </summary>
        public const int DECIMALPLACES_MANNING = 3;

        //roughness dropdownlist
        public const string ROUGHNESS_SEPARATOR = " - ";
    }
}
