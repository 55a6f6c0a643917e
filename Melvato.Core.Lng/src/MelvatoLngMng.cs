/*
 * Looks up localized strings through one lazily created shared instance, using either a settable
 * current culture or, when given the code "en", a fixed English culture. Both lookups mark missing
 * keys with asterisks, drop one leading "$" and turn each literal "\newline" marker into the
 * platform line break.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Text;

#endregion

namespace Melvato.Core.Lng
{
    public sealed class MelvatoLngMng
    {
        private static MelvatoLngMng instance;
        private readonly ResourceManager _resourcemanager = MelvatoLngRes.ResourceManager;
        private CultureInfo _cultureinfo = new CultureInfo("en");
        public CultureInfo CultureInfoEN { get; } = new CultureInfo("en");
        private MelvatoLngMng()
        {
        }

        public CultureInfo CultureInfo
        {
            get
            {
                return _cultureinfo;
            }
            set
            {
                _cultureinfo = value;
            }
        }

        public static MelvatoLngMng Instance
        {
            get
            {
                // Created on first access, and later calls return that object, so a culture set
                // here applies to every caller.
                if (instance == null)
                {
                    instance = new MelvatoLngMng();
                }
                return instance;
            }
        }

        public string GetString(string key)
        {
            string sRet = _resourcemanager.GetString(key, _cultureinfo);
            // A missing or empty entry for key "Title" yields "*Title*".
            if (string.IsNullOrEmpty(sRet))
                return "*" + key + "*";

            if (sRet.StartsWith("$"))
                sRet = sRet.Remove(0, 1);

            sRet = sRet.Replace("\\newline", Environment.NewLine);

            return sRet;
        }

        public string GetString(string key,string lng)
        {
            string sRet = string.Empty;

            // Only "en" is looked up; any other code leaves sRet empty and returns the asterisk
            // marker.
            if (lng == "en")
                sRet = _resourcemanager.GetString(key, CultureInfoEN);

            if (string.IsNullOrEmpty(sRet))
                return "*" + key + "*";

            if (sRet.StartsWith("$"))
                sRet = sRet.Remove(0, 1);

            sRet = sRet.Replace("\\newline", Environment.NewLine);

            return sRet;
        }
    }
}
