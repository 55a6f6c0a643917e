/*
 * Builds a lookup table from sensor add-on enum members to strings, where each string is produced
 * by MeasurementTableSDI12CommandsValueConverter. The table is itself the Dictionary and is shared
 * through Instance. The private constructor fills it once by calling Update, and callers may call
 * Update again to rebuild the same object in place. Update clears every entry, creates one
 * converter, and adds sixty-six keys in six groups of eleven: a bare member followed by its 0 to 9
 * variants.
 */
using System.Collections.Generic;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists
{
    /// <summary>
    /// Because it derives from Dictionary, callers read entries with the indexer, TryGetValue or
    /// enumeration. The indexer throws KeyNotFoundException for any key that Update did not add.
    /// </summary>
    public class MeasurementTableSDI12ComandsList : Dictionary<MeasurementTableSensorAddOns, string>
    {
        /// <summary>
        /// Stays null until Instance is first read, and after that it refers to the same object for
        /// the rest of the program.
        /// </summary>
        private static MeasurementTableSDI12ComandsList instance;
        /// <summary>
        /// Creates the table on first access, so the converter only runs once a caller needs the
        /// strings. Later reads return the stored object without calling Update again, so the
        /// entries reflect the most recent Update.
        /// </summary>
        public static MeasurementTableSDI12ComandsList Instance
        {
            get
            {
                // This null check is what limits construction to one object. Without it, each read
                // would build and fill a new dictionary, and a refresh made through one reference
                // would not reach the others.
                if (instance == null)
                {
                    instance = new MeasurementTableSDI12ComandsList();
                }
                return instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain a table.
        /// </summary>
        private MeasurementTableSDI12ComandsList()
        {
            // Filling here means the object handed out by Instance is never empty.
            this.Update();
        }
        
        /// <summary>
        /// Rebuilds the entries in place instead of replacing the object. Code that already holds
        /// the reference from Instance therefore sees the new strings without fetching it again.
        /// </summary>
        public void Update()
        {
            // Must run before the Add calls. Dictionary.Add throws ArgumentException for a key
            // that is already present, so without this a second Update would fail on the very
            // first key.
            this.Clear();
            // One converter serves every entry. Each call passes only the enum member, with null
            // for the other three arguments, and the result is cast to string. A non-string result
            // throws InvalidCastException, while a null result is stored as a null value.
            MeasurementTableSDI12CommandsValueConverter conv = new MeasurementTableSDI12CommandsValueConverter();

            // Sub Sensor Number n (0..9)
		    this.Add(MeasurementTableSensorAddOns._C, (string)conv.Convert(MeasurementTableSensorAddOns._C, null, null, null));		
		    // Each group is the bare member on the line above plus ten numbered members. For
		    // example, after Update, Instance[MeasurementTableSensorAddOns._C3] returns whatever
		    // conv.Convert gave for _C3 during that call.
		    this.Add(MeasurementTableSensorAddOns._C0, (string)conv.Convert(MeasurementTableSensorAddOns._C0, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._C1, (string)conv.Convert(MeasurementTableSensorAddOns._C1, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._C2, (string)conv.Convert(MeasurementTableSensorAddOns._C2, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._C3, (string)conv.Convert(MeasurementTableSensorAddOns._C3, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._C4, (string)conv.Convert(MeasurementTableSensorAddOns._C4, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._C5, (string)conv.Convert(MeasurementTableSensorAddOns._C5, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._C6, (string)conv.Convert(MeasurementTableSensorAddOns._C6, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._C7, (string)conv.Convert(MeasurementTableSensorAddOns._C7, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._C8, (string)conv.Convert(MeasurementTableSensorAddOns._C8, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._C9, (string)conv.Convert(MeasurementTableSensorAddOns._C9, null, null, null));		

            // Sub Sensor Number n (0..9), with check, error message if failed
		    this.Add(MeasurementTableSensorAddOns.CC, (string)conv.Convert(MeasurementTableSensorAddOns.CC, null, null, null));		
		    // The CC members follow the same eleven-key pattern. Keys must be distinct across all
		    // six groups, because a repeat would throw in Add and leave only the entries added
		    // before it.
		    this.Add(MeasurementTableSensorAddOns.CC0, (string)conv.Convert(MeasurementTableSensorAddOns.CC0, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.CC1, (string)conv.Convert(MeasurementTableSensorAddOns.CC1, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.CC2, (string)conv.Convert(MeasurementTableSensorAddOns.CC2, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.CC3, (string)conv.Convert(MeasurementTableSensorAddOns.CC3, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.CC4, (string)conv.Convert(MeasurementTableSensorAddOns.CC4, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.CC5, (string)conv.Convert(MeasurementTableSensorAddOns.CC5, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.CC6, (string)conv.Convert(MeasurementTableSensorAddOns.CC6, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.CC7, (string)conv.Convert(MeasurementTableSensorAddOns.CC7, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.CC8, (string)conv.Convert(MeasurementTableSensorAddOns.CC8, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.CC9, (string)conv.Convert(MeasurementTableSensorAddOns.CC9, null, null, null));		

            // Sub Sensor Number n (0..9)
		    this.Add(MeasurementTableSensorAddOns._M, (string)conv.Convert(MeasurementTableSensorAddOns._M, null, null, null));		
		    // The M group repeats the pattern, so _M followed by _M0 to _M9 gives eleven more
		    // keys.
		    this.Add(MeasurementTableSensorAddOns._M0, (string)conv.Convert(MeasurementTableSensorAddOns._M0, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._M1, (string)conv.Convert(MeasurementTableSensorAddOns._M1, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._M2, (string)conv.Convert(MeasurementTableSensorAddOns._M2, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._M3, (string)conv.Convert(MeasurementTableSensorAddOns._M3, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._M4, (string)conv.Convert(MeasurementTableSensorAddOns._M4, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._M5, (string)conv.Convert(MeasurementTableSensorAddOns._M5, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._M6, (string)conv.Convert(MeasurementTableSensorAddOns._M6, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._M7, (string)conv.Convert(MeasurementTableSensorAddOns._M7, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._M8, (string)conv.Convert(MeasurementTableSensorAddOns._M8, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._M9, (string)conv.Convert(MeasurementTableSensorAddOns._M9, null, null, null));		

            // Sub Sensor Number n (0..9), with check, error message if failed
		    this.Add(MeasurementTableSensorAddOns.MC, (string)conv.Convert(MeasurementTableSensorAddOns.MC, null, null, null));		
		    // MC keys are added after the M keys. Order only affects enumeration, which for a
		    // Dictionary that is cleared and then only added to follows insertion order in
		    // practice, though the type does not promise it.
		    this.Add(MeasurementTableSensorAddOns.MC0, (string)conv.Convert(MeasurementTableSensorAddOns.MC0, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.MC1, (string)conv.Convert(MeasurementTableSensorAddOns.MC1, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.MC2, (string)conv.Convert(MeasurementTableSensorAddOns.MC2, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.MC3, (string)conv.Convert(MeasurementTableSensorAddOns.MC3, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.MC4, (string)conv.Convert(MeasurementTableSensorAddOns.MC4, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.MC5, (string)conv.Convert(MeasurementTableSensorAddOns.MC5, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.MC6, (string)conv.Convert(MeasurementTableSensorAddOns.MC6, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.MC7, (string)conv.Convert(MeasurementTableSensorAddOns.MC7, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.MC8, (string)conv.Convert(MeasurementTableSensorAddOns.MC8, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.MC9, (string)conv.Convert(MeasurementTableSensorAddOns.MC9, null, null, null));		

            // Sub Sensor Number n (0..9)
		    this.Add(MeasurementTableSensorAddOns._R, (string)conv.Convert(MeasurementTableSensorAddOns._R, null, null, null));		
		    // The R group adds the bare _R and _R0 to _R9 in the same way as the C and M groups.
		    this.Add(MeasurementTableSensorAddOns._R0, (string)conv.Convert(MeasurementTableSensorAddOns._R0, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._R1, (string)conv.Convert(MeasurementTableSensorAddOns._R1, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._R2, (string)conv.Convert(MeasurementTableSensorAddOns._R2, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._R3, (string)conv.Convert(MeasurementTableSensorAddOns._R3, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._R4, (string)conv.Convert(MeasurementTableSensorAddOns._R4, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._R5, (string)conv.Convert(MeasurementTableSensorAddOns._R5, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._R6, (string)conv.Convert(MeasurementTableSensorAddOns._R6, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._R7, (string)conv.Convert(MeasurementTableSensorAddOns._R7, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._R8, (string)conv.Convert(MeasurementTableSensorAddOns._R8, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns._R9, (string)conv.Convert(MeasurementTableSensorAddOns._R9, null, null, null));		

            // Sub Sensor Number n (0..9), with check, error message if failed
		    this.Add(MeasurementTableSensorAddOns.RC, (string)conv.Convert(MeasurementTableSensorAddOns.RC, null, null, null));		
		    // RC1 to RC9 complete the last group, after the bare RC on the line above.
		    this.Add(MeasurementTableSensorAddOns.RC0, (string)conv.Convert(MeasurementTableSensorAddOns.RC0, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.RC1, (string)conv.Convert(MeasurementTableSensorAddOns.RC1, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.RC2, (string)conv.Convert(MeasurementTableSensorAddOns.RC2, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.RC3, (string)conv.Convert(MeasurementTableSensorAddOns.RC3, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.RC4, (string)conv.Convert(MeasurementTableSensorAddOns.RC4, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.RC5, (string)conv.Convert(MeasurementTableSensorAddOns.RC5, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.RC6, (string)conv.Convert(MeasurementTableSensorAddOns.RC6, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.RC7, (string)conv.Convert(MeasurementTableSensorAddOns.RC7, null, null, null));		
		    this.Add(MeasurementTableSensorAddOns.RC8, (string)conv.Convert(MeasurementTableSensorAddOns.RC8, null, null, null));		
		    // Last of the sixty-six entries. If any Convert call or cast above throws, Update
		    // stops at that point with only the earlier keys present. Because Clear has already
		    // run, the previous contents are gone as well.
		    this.Add(MeasurementTableSensorAddOns.RC9, (string)conv.Convert(MeasurementTableSensorAddOns.RC9, null, null, null));
        }
    }
}
