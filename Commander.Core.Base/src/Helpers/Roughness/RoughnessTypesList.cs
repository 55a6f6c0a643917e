using System;
using System.Collections.Generic;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.Roughness;

namespace Commander.Core.Base.Helpers.Roughness
{
    /// <summary>
    /// List of RoughnessTypes.
    /// </summary>
    public sealed class RoughnessTypesList : Dictionary<RoughnessTypes, string>
    {
        /// <summary>The instance.</summary>
        private static RoughnessTypesList instance;

        /// <summary>Gets the instance.</summary>
        /// <value>The instance.</value>
        public static RoughnessTypesList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RoughnessTypesList();
                }

                return instance;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RoughnessTypesList"/> class.
        /// </summary>
        private RoughnessTypesList()
        {
            // Built once on first access. Labels stay in the language active then until Update
            // runs again.
            Update();
        }

        /// <summary>Updates this instance.</summary>
        public void Update()
        {
            Clear();
            RoughnessTypeValueConverter converter = new RoughnessTypeValueConverter();
            // Every enum member gets an entry. Values shared by two members are yielded twice and
            // make Add throw.
            foreach (RoughnessTypes modename in Enum.GetValues(typeof(RoughnessTypes)))
            {
                // The converter receives true as its parameter, unlike the display-mode list,
                // which passes null.
                Add(modename, (string)converter.Convert(modename, null, true, null));
            }
        }
    }
}
