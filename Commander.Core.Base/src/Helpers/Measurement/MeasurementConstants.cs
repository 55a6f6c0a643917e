/*
 * Gives byte-typed index constants, one per measured quantity, running from 1 to 21.
 */
namespace Commander.Core.Base.Helpers.Measurement
{
	public static class MeasurementConstants
	{
		/// <summary>
		/// Index 0 is given to no quantity; counting starts at 1 with RX_INDEX_AUX.
		/// </summary>
		public const byte RX_INDEX_AUX = 1;
		public const byte RX_INDEX_WATERLEVEL = 2;
		public const byte RX_INDEX_VELOCITY = 3;
		public const byte RX_INDEX_QUALITY = 4;
		public const byte RX_INDEX_DISCHARGE = 5;
		public const byte RX_INDEX_DISCHARGESUM = 6;
		/// <summary>
		/// Shares index 6 with RX_INDEX_DISCHARGESUM; from 7 on, each index belongs to one name.
		/// </summary>
		public const byte RX_INDEX_AREA = 6;
		public const byte RX_INDEX_VELOCITYLEARNED = 7;
		public const byte RX_INDEX_DISCHARGELEARNED = 8;
		public const byte RX_INDEX_OPPOSITEDIRECTION = 9;
		public const byte RX_INDEX_SUPPLYVOLTAGE = 10;
		public const byte RX_INDEX_PEAKWIDTH = 11;
		public const byte RX_INDEX_CSR = 12;
		public const byte RX_INDEX_AREAOFTHEPEAK = 13;
		public const byte RX_INDEX_RMSATTHEPIC = 14;
		public const byte RX_INDEX_AMPLIFICATION = 15;
		public const byte RX_INDEX_AMPLIFICATIONRELATION = 16;
		public const byte RX_INDEX_SIGNALRELATION = 17;
		public const byte RX_INDEX_ERRORCODE = 18;
		public const byte RX_INDEX_VAR0 = 19;
		public const byte RX_INDEX_INCLINATIONANGLE = 20;
		public const byte RX_INDEX_VAR2 = 21;
	}
}
