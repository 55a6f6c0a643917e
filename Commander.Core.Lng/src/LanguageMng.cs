/*
 * Resolves display text by key for one shared manager, using the culture held in CultureInfo,
 * which the setter also copies into MelvatoLngMng so its fallback lookups use the same culture.
 * Each GetString overload stops at the first resource set that yields a non-empty string, then
 * removes one leading "$" and turns literal "\newline" markers into line breaks. Languages pairs
 * each offered culture code with its display name.
 */
namespace Commander.Core.Lng
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Resources;
    using Melvato.Core.Lng;

    /// <summary>
    /// Single shared instance, reached through Instance. Lookups try the language set, then the
    /// overlay set, then the TQ set, then MelvatoLngMng.
    /// </summary>
    public sealed partial class LanguageMng
    {
        /// <summary>
        ///     The _languageresourcemanager.
        /// </summary>
        private readonly ResourceManager _languageresourcemanager = LanguageRes.ResourceManager;

        /// <summary>
        ///     The _overlayresourcemanager.
        /// </summary>
        private readonly ResourceManager _overlayresourcemanager = OverlayRes.ResourceManager;

        /// <summary>
        ///     The _tqresourcemanager.
        /// </summary>
        private readonly ResourceManager _tqresourcemanager = TQRes.ResourceManager;

        /// <summary>
        /// Keyed by two-letter culture code (for example "de"), with the display name as the value;
        /// filled once in the constructor.
        /// </summary>
        private readonly Dictionary<string, string> _languages;

        /// <summary>
        /// Neutral English is the culture used for every lookup until CultureInfo is set.
        /// </summary>
        private CultureInfo _cultureinfo = new CultureInfo("en");

        /// <summary>
        ///     Initializes a new instance of the LanguageMng class.
        /// </summary>
        private LanguageMng()
        {
            // List all supported languages here.
            _languages = new Dictionary<string, string>
                         {
                             { "en", "English" },
                             { "de", "Deutsch/German" },
                             { "fr", "Français/French" },
                             { "es", "Español/Spanish" },
                             { "pt", "Português/Portuguese" },
                             { "it", "Italiano/Italian" },
                             { "zh", "中文/Chinese (Simplified)" },
                             { "ja", "日本語/Japanese" },
                             { "ru", "Русский/Russian" },
                             { "el", "Ελληνικά/Greek" },
                             { "ms", "Bahasa Melayu/Malay" },
                             { "ar", "العربية/Arabic" },
                             { "hr", "Hrvatski jezik/Croatian" },
                             { "nl", "Nederlands/Vlaams/Dutch" },
                             { "pl", "Język polski/Polish" }
                         };
        }

        /// <summary>
        ///     Gets or sets cultureInfo.
        /// </summary>
        public CultureInfo CultureInfo
        {
            get
            {
                return _cultureinfo;
            }

            set
            {
                _cultureinfo = value;
                // Pushing the same culture into MelvatoLngMng keeps the last fallback in step;
                // without it, keys missing from all three local sets would come back in whatever
                // culture that manager last held.
                MelvatoLngMng.Instance.CultureInfo = _cultureinfo;
            }
        }

        /// <summary>
        /// Hands out the same dictionary instance, not a copy.
        /// </summary>
        public Dictionary<string, string> Languages => _languages;

        private static LanguageMng instance;

        public static LanguageMng Instance
        {
            get
            {
                // Created lazily on the first access; later calls return that same object.
                if (instance == null)
                    instance = new LanguageMng();

                return instance;
            }
        }

        /// <summary>
        /// A null or empty result from one set moves on to the next.
        /// </summary>
        public string GetString(string key)
        {
            var resulttext = _languageresourcemanager.GetString(key, _cultureinfo);
            if (String.IsNullOrEmpty(resulttext))
            {
                resulttext = _overlayresourcemanager.GetString(key, _cultureinfo);
                if (String.IsNullOrEmpty(resulttext))
                {
                    resulttext = _tqresourcemanager.GetString(key, _cultureinfo);
                    if (String.IsNullOrEmpty(resulttext))
                    {
                        // This fallback is returned as is, so it skips the "$" and "\newline"
                        // handling below.
                        return MelvatoLngMng.Instance.GetString(key);
                    }
                }
            }

            // Only a single leading "$" is removed: "$$Save" becomes "$Save".
            if (resulttext.StartsWith("$"))
                resulttext = resulttext.Remove(0, 1);

            // Matches the backslash-newline text stored in resources, so "Line1\newlineLine2"
            // becomes two lines.
            resulttext = resulttext.Replace("\\newline", Environment.NewLine);

            return resulttext;
        }

        /// <summary>
        /// Only "en" changes the culture used for the local sets; any other lng value, such as
        /// "de", still looks up in the current _cultureinfo and is passed on only to the
        /// MelvatoLngMng fallback.
        /// </summary>
        public string GetString(string key, string lng)
        {
            CultureInfo cultureinfo = _cultureinfo;
            if (lng == "en")
                cultureinfo = MelvatoLngMng.Instance.CultureInfoEN;
            // Pull the string from the appropriate resx file.

            var resulttext = _languageresourcemanager.GetString(key, cultureinfo);
            if (String.IsNullOrEmpty(resulttext))
            {
                resulttext = _overlayresourcemanager.GetString(key, cultureinfo);
                if (String.IsNullOrEmpty(resulttext))
                {
                    resulttext = _tqresourcemanager.GetString(key, cultureinfo);
                    if (String.IsNullOrEmpty(resulttext))
                    {
                        // Unlike the one-argument overload, this fallback result also goes through
                        // the "$" and "\newline" handling below.
                        resulttext = MelvatoLngMng.Instance.GetString(key, lng);
                    }
                }
            }

            if (resulttext.StartsWith("$"))
                resulttext = resulttext.Remove(0, 1);

            resulttext = resulttext.Replace("\\newline", Environment.NewLine);

            return resulttext;
        }
    }
}
