/*
 * Builds a dictionary that maps each SpectrumDisplayMode value to the text that
 * SpectrumDisplayModeValueConverter produces for it. One shared instance is created on first
 * access, and the private constructor fills it through Update. Callers can call Update again later
 * to rebuild every entry.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.Spectrum.Constants;
using Commander.Core.Lng;

namespace Commander.Core.Base.Helpers.Spectrum.Lists
{
    /// <summary>
    /// List of SpectrumDisplayModes.
    /// </summary>
    public sealed class SpectrumDisplayModeList : Dictionary<SpectrumDisplayMode, string>
    {
        /// <summary>The instance.</summary>
        private static SpectrumDisplayModeList instance;

        /// <summary>Gets the instance.</summary>
        /// <value>The instance.</value>
        public static SpectrumDisplayModeList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SpectrumDisplayModeList();
                }

                return instance;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpectrumDisplayModeList"/> class.
        /// </summary>
        private SpectrumDisplayModeList()
        {
            Update();
        }

        /// <summary>Updates this instance.</summary>
        public void Update()
        {
            // Clearing first lets Update run again on a filled list, because Dictionary.Add throws
            // for a key that is already present.
            Clear();
            SpectrumDisplayModeValueConverter converter = new SpectrumDisplayModeValueConverter();
            foreach (SpectrumDisplayMode modename in Enum.GetValues(typeof(SpectrumDisplayMode)))
            {
                // Only the enum value is passed to the converter, and a result that is not a
                // string makes the cast throw.
                Add(modename, (string) converter.Convert(modename, null, null, null));
            }
        }
    }
}
