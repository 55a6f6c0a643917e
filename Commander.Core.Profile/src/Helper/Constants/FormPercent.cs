/*
 * Lists, for each form kind, the percentage steps offered for that form, with each step's percent
 * as its value. Members valued 9000 or higher sit among the percent steps but do not follow the
 * percent numbering.
 */
namespace Commander.Core.Profile.Helper.Constants
{
	/// <summary>
	/// Arch percents.
	/// </summary>
	public enum FormPercentArch : uint
	{
		P0 = 0,
		P2 = 2,
        P4 = 4,
        P7 = 7,
        /// <summary>
        /// Declared between P7 and P15 although its value is 9000, so ordering by declaration and
        /// ordering by value differ.
        /// </summary>
        F_LOW = 9000,
        P15 = 15,
        P20 = 20,
        P27 = 27,
        F1_3 = 9001,
        P40 = 40,
        P50 = 50,
        P60 = 60,
        P70 = 70,
        P80 = 80,
        P90 = 90,
        P100 = 100
	}

    /// <summary>
    /// Circle percents.
    /// </summary>
    public enum FormPercentCircle : uint
	{
		P0 = 0,
		P2 = 2,
		P4 = 4,
		P7 = 7,
		P10 = 10,
		P15 = 15,
		P20 = 20,
		P30 = 30,
		P40 = 40,
		P50 = 50,
		P60 = 60,
		P70 = 70,
		P80 = 80,
		P90 = 90,
		P100 = 100
	}

	/// <summary>
	/// Horseshoe percents.
	/// </summary>
	public enum FormPercentHorseshoe : uint
	{
		P0 = 0,
		F_RATIO = 9000,
		P50 = 50,
		P60 = 60,
        P70 = 70,
        P80 = 80,
        P90 = 90,
        P100 = 100,
        /// <summary>
        /// These two members use values above 10000 and are declared after P100.
        /// </summary>
        F_BELLOW_RATIO = 10002,
        F_ABOVE_RATIO = 20006
    }

    /// <summary>
    /// Egg percents.
    /// </summary>
    public enum FormPercentOvoid : uint
    {
        P0 = 0,
        P2 = 2,
        P4 = 4,
        F1_15 = 9000,
        P10 = 10,
        P15 = 15,
        P20 = 20,
        /// <summary>
        /// The name P30 carries the value 25, and below it P40 holds 35 and P50 holds 55. Code
        /// should rely on the value, not the name.
        /// </summary>
        P30 = 25,
        P40 = 35,
        P45 = 45,
        P50 = 55,
        F2_3 = 9001,
        P80 = 80,
        P90 = 90,
        P100 = 100
    }

	/// <summary>
	/// Ovoid percents.
	/// </summary>
	public enum FormPercentOvoidLinzer : uint
	{
		P0 = 0,
		/// <summary>
		/// F_LOW_1_3 and F_LOW_2_3 are declared before F_LOW, although their values are higher than
		/// its value.
		/// </summary>
		F_LOW_1_3 = 9001,
		F_LOW_2_3 = 9002,
		F_LOW = 9000,
		P10 = 10,
		P15 = 15,
		P20 = 20,
		P27 = 27,
		P35 = 35,
		P45 = 45,
		P55 = 55,
		P65 = 65,
		P75 = 75,
		F_TOP_2_3 = 9003,
		F_TOP_1_3 = 9004,
		P100 = 100
	}
}
