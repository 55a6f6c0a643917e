using System.Collections.Generic;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.Spectrum.Constants;
using Commander.Core.Lng;

namespace Commander.Core.Base.Helpers.Spectrum.Lists
{
    /// <summary>
    /// List of spectrum x-axis types.
    /// </summary>
    public sealed class SpectrumUSHSpectrumXAxisList : Dictionary<SpectrumXAxisType, string>
    {
        /// <summary>The instance.</summary>
        private static SpectrumUSHSpectrumXAxisList instance;

        /// <summary>Gets the instance.</summary>
        /// <value>The instance.</value>
        public static SpectrumUSHSpectrumXAxisList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SpectrumUSHSpectrumXAxisList();
                }

                return instance;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpectrumUSHSpectrumXAxisList"/> class.
        /// </summary>
        private SpectrumUSHSpectrumXAxisList()
        {
            Update();
        }

        /// <summary>Updates this instance.</summary>
        public void Update()
        {
            // Clearing first lets the list be rebuilt, for example after a language change,
            // without duplicate-key errors.
            Clear();
            LanguageMng lng = LanguageMng.Instance;
            // Only these two axis types are listed, whatever else the enum holds. Labels come from
            // the language at call time.
            Add(SpectrumXAxisType.Time, lng.GetString("ParamTime"));
            Add(SpectrumXAxisType.Distance, lng.GetString("ParamDistance"));
        }
    }
}
