namespace Commander.Core.Profile.Helper.Constants
{
	/// <summary>
	/// Shared numeric limits, form defaults and feature masks for the profile module.
	/// </summary>
	public class ProfileConstants
    {
        #region Public constants

        /// <summary>
        /// Version of the file format; raise it when physical changes are made to the stored data.
        /// </summary>
        public const double INFO_PROFILE_VERSION = 2.9;				    // Verion des Profils (physikalische Änderungen am Dateiformat)
        /// <summary>
        /// Used as the slope when the slope factor falls below 10^-7, which keeps the calculation
        /// away from a zero or near-zero slope.
        /// </summary>
        public const double DEFAULT_CALCULATION_SLOPE = 1E-7;           // Standardmäßiges Gefälle wenn Gefällefaktor <10^-7
        /// <summary>
        /// Slope m of the linear point-velocity relation y = m*x + n.
        /// </summary>
        public const double POINTVELOCITY_MULT = -0.03;                 // Multiplikator y = mx + n
        public const double POINTVELOCITY_OFFSET = 0.15;                // Offset y = mx + n

        /// <summary>
        /// Together with DISCHARGE_LINES_MAX this sets the allowed range of fill lines, 4 to 16.
        /// </summary>
        public const int DISCHARGE_LINES_MIN = 4;                       // Mindestanzahl Einfüllungen
        public const int DISCHARGE_LINES_MAX = 16;                      // Maximalanzahl Einfüllungen

        #region Form

        #region Circle

        /// <summary>
        /// Selection ids are not in declaration order: circle 0, ovoid 1, arch 2, horseshoe 3,
        /// ovoid Linzer 4, ellipse 5; keep each id unique.
        /// </summary>
        public const int FORM_SELCTIONID_CIRCLE = 0;
        public const double FORM_DEFAULT_CIRCLE_DIAMETER = 1;

        #endregion

        #region Ovoid

        /// <summary>
        /// Selection id.
        /// </summary>
        public const int FORM_SELCTIONID_OVOID = 1;

        /// <summary>
        /// Default height.
        /// </summary>
        public const double FORM_DEFAULT_OVOID_HEIGHT = 1.5;

        /// <summary>
        /// Default width.
        /// </summary>
        public const double FORM_DEFAULT_OVOID_WIDTH = 1;

        /// <summary>
        /// Sets the height
        /// </summary>
        public const double FORM_OVOID_MULT_HEIGHT = 3;

        /// <summary>
        /// Sets the width.
        /// </summary>
        public const double FORM_OVOID_MULT_WIDTH = 2.0;

        /// <summary>
        /// Sets the radius top.
        /// </summary>
        public const double FORM_OVOID_MULT_RADIUS_TOP = 1;

        /// <summary>
        /// Sets the radius middle.
        /// </summary>
        public const double FORM_OVOID_MULT_RADIUS_MIDDLE = 3;

        /// <summary>
        /// Sets the radius bottom.
        /// </summary>
        public const double FORM_OVOID_MULT_RADIUS_BOTTOM = 0.5;

        /// <summary>
        /// Sets the center top z.
        /// </summary>
        public const double FORM_OVOID_MULT_CENTER_TOP_Z = 2;

        /// <summary>
        /// Sets the center middle z.
        /// </summary>
        public const double FORM_OVOID_MULT_CENTER_MIDDLE_Z = FORM_OVOID_MULT_CENTER_TOP_Z;

        /// <summary>
        /// Sets the center middle y.
        /// </summary>
        public const double FORM_OVOID_MULT_CENTER_MIDDLE_Y = FORM_OVOID_MULT_WIDTH;

        /// <summary>
        /// Sets the point low y.
        /// </summary>
        public const double FORM_OVOID_MULT_POINT_LOW_Y = 0.4;

        /// <summary>
        /// Sets the point low z.
        /// </summary>
        public const double FORM_OVOID_MULT_POINT_LOW_Z = 0.19999999999999996;

		#endregion

		#region Ovoid Linzer

		/// <summary>
		/// Selection id.
		/// </summary>
		public const int FORM_SELCTIONID_OVOIDLINZER = 4;

		/// <summary>
		/// Default height.
		/// </summary>
		public const double FORM_DEFAULT_OVOIDLINZER_HEIGHT = 2;

		/// <summary>
		/// Default width.
		/// </summary>
		public const double FORM_DEFAULT_OVOIDLINZER_WIDTH = 1;

		/// <summary>
		/// Sets the height
		/// </summary>
		public const double FORM_OVOIDLINZER_MULT_HEIGHT = 4;

		/// <summary>
		/// Sets the width.
		/// </summary>
		public const double FORM_OVOIDLINZER_MULT_WIDTH = 2.0;

		/// <summary>
		/// Sets the radius top.
		/// </summary>
		public const double FORM_OVOIDLINZER_MULT_RADIUS_TOP = 1;

		/// <summary>
		/// Sets the radius middle.
		/// </summary>
		public const double FORM_OVOIDLINZER_MULT_RADIUS_MIDDLE = 7;

		/// <summary>
		/// Sets the radius bottom.
		/// </summary>
		public const double FORM_OVOIDLINZER_MULT_RADIUS_BOTTOM = 0.5;

		/// <summary>
		/// Sets the center top z.
		/// </summary>
		public const double FORM_OVOIDLINZER_MULT_CENTER_TOP_Z = 3;

		/// <summary>
		/// Sets the center middle z.
		/// </summary>
		public const double FORM_OVOIDLINZER_MULT_CENTER_MIDDLE_Z = FORM_OVOIDLINZER_MULT_CENTER_TOP_Z;

		/// <summary>
		/// Sets the center middle y.
		/// </summary>
		public const double FORM_OVOIDLINZER_MULT_CENTER_MIDDLE_Y = FORM_OVOIDLINZER_MULT_WIDTH * 3;

		/// <summary>
		/// Sets the point low y.
		/// </summary>
		public const double FORM_OVOIDLINZER_MULT_POINT_LOW_Y = 0.46153846153846156;

		/// <summary>
		/// Sets the point low z.
		/// </summary>
		public const double FORM_OVOIDLINZER_MULT_POINT_LOW_Z = 0.3076923076923077;

		#endregion

		#region Arch

		/// <summary>
		/// Selection id.
		/// </summary>
		public const int FORM_SELCTIONID_ARCH = 2;

        /// <summary>
        /// Default height.
        /// </summary>
        public const double FORM_DEFAULT_ARCH_HEIGHT = 1.5;

        /// <summary>
        /// Default width.
        /// </summary>
        public const double FORM_DEFAULT_ARCH_WIDTH = 2;

        /// <summary>
        /// Sets the height
        /// </summary>
        public const double FORM_ARCH_MULT_HEIGHT = 1.5;

        /// <summary>
        /// Sets the width.
        /// </summary>
        public const double FORM_ARCH_MULT_WIDTH = 2.0;

        /// <summary>
        /// Sets the radius top.
        /// </summary>
        public const double FORM_ARCH_MULT_RADIUS_TOP = 1 ;

        /// <summary>
        /// Sets the radius middle.
        /// </summary>
        public const double FORM_ARCH_MULT_RADIUS_MIDDLE = 0.375; 

        /// <summary>
        /// Sets the radius bottom.
        /// </summary>
        public const double FORM_ARCH_MULT_RADIUS_BOTTOM = 2;

        /// <summary>
        /// Sets the center middle z.
        /// </summary>
        public const double FORM_ARCH_MULT_CENTER_MIDDLE_Z = 0.5;

        /// <summary>
        /// Sets the center middle y.
        /// </summary>
        public const double FORM_ARCH_MULT_CENTER_MIDDLE_Y = 0.625;

        /// <summary>
        /// Sets the center bottom z.
        /// </summary>
        public const double FORM_ARCH_MULT_CENTER_BOTTOM_Z = 2;

        /// <summary>
        /// Sets the point low y.
        /// </summary>
        public const double FORM_ARCH_MULT_POINT_LOW_Y = 0.7692308;

        /// <summary>
        /// Sets the point low h.
        /// </summary>
        public const double FORM_ARCH_MULT_POINT_LOW_H = 0.3461538;

        /// <summary>
        /// Sets the point low z.
        /// </summary>
        public const double FORM_ARCH_MULT_POINT_LOW_Z = 0.1538462;

		#endregion

		#region Horseshoe

		/// <summary>
		/// Selection id.
		/// </summary>
		public const int FORM_SELCTIONID_HORSESHOE = 3;

        /// <summary>
        /// Default diameter.
        /// </summary>
        public const double FORM_DEFAULT_HORSESHOE_DIAMETER = 6.23;

        /// <summary>
        /// Sets the height
        /// </summary>
        public const double FORM_HORSESHOE_MULT_HEIGHT = 2;

        /// <summary>
        /// Sets the width.
        /// </summary>
        public const double FORM_HORSESHOE_MULT_WIDTH = FORM_HORSESHOE_MULT_HEIGHT;

        /// <summary>
        /// Sets the radius top.
        /// </summary>
        public const double FORM_HORSESHOE_MULT_RADIUS_TOP = 1;

        /// <summary>
        /// Sets the radius middle.
        /// </summary>
        public const double FORM_HORSESHOE_MULT_RADIUS_MIDDLE = 2;

        /// <summary>
        /// Sets the radius bottom.
        /// </summary>
        public const double FORM_HORSESHOE_MULT_RADIUS_BOTTOM = 2.5;

        /// <summary>
        /// Sets the center middle z.
        /// </summary>
        public const double FORM_HORSESHOE_MULT_CENTER_MIDDLE_Z = 1;

        /// <summary>
        /// Sets the center middle y.
        /// </summary>
        public const double FORM_HORSESHOE_MULT_CENTER_MIDDLE_Y = 1;

		#endregion

		#region Ellipse

		/// <summary>
		/// Selection id.
		/// </summary>
		public const int FORM_SELCTIONID_ELLIPSE = 5;

		/// <summary>
		/// Default width.
		/// </summary>
		public const double FORM_DEFAULT_ELLIPSE_WIDTH = 1;

		/// <summary>
		/// Default height.
		/// </summary>
		public const double FORM_DEFAULT_ELLIPSE_HEIGHT = 1.5;

		#endregion

		#endregion

		#region Discharge Lines

		/// <summary>
		/// Number of extra fill lines inserted between two profile fill lines for the calculations
		/// only.
		/// </summary>
		public const int DISCHARGELINES_CALCLINES_BETWEEN_ITEMS = 4;               // Anzahl an weiteren Einfüllungen zwischen den Profileinfüllungen für die Berechnungen

        #endregion

        // Allow up to 10 Points for SQCommander
        public const int POINTS_MAXIMUM_SQCOMMANDER = 10;

        #region Handling types

        /// <summary>
        /// Each mask starts from All and XORs out features; this works because All has every bit
        /// set, so XOR only clears the listed bits.
        /// </summary>
        public const ProfileHandlingTypes HANDLINGTYPES_BASE = ProfileHandlingTypes.All ^ ProfileHandlingTypes.PlotFullArea;
        public const ProfileHandlingTypes HANDLINGTYPES_NORMAL = ProfileHandlingTypes.All ^ (ProfileHandlingTypes.PlotFullArea | ProfileHandlingTypes.PlotCalculationDischargeLineBlue);
        /// <summary>
        /// This mask leaves out both radar and K-factor calculation and plotting.
        /// </summary>
        public const ProfileHandlingTypes HANDLINGTYPES_PQ = ProfileHandlingTypes.All ^ (ProfileHandlingTypes.CalcRadar | ProfileHandlingTypes.CalcKFactor | ProfileHandlingTypes.PlotFullArea | ProfileHandlingTypes.PlotRadar);
        public const ProfileHandlingTypes HANDLINGTYPES_RPCOMMANDER = ProfileHandlingTypes.All ^ (ProfileHandlingTypes.PlotFullArea | ProfileHandlingTypes.PlotRadar | ProfileHandlingTypes.PlotDischargeLines);

        #endregion

        #endregion

        #region constructor

        #region public

        /// <summary>
        /// Holds only constants; an instance carries no state.
        /// </summary>
        public ProfileConstants()
        {
        }

        #endregion

        #endregion
    }
}
