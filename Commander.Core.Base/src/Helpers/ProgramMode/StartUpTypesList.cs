#region

using Commander.Core.Base.Converters;
using Commander.Core.Base.Model.Config;
using System.Collections.Generic;

#endregion

namespace Commander.Core.Base.Helpers.ProgramMode
{
    /// <summary>
    /// Startup-typen lijst
    /// </summary>
    public sealed class StartUpTypesList : Dictionary<StartUpTypes, string>
    {
        /// <summary>
        /// Instantie van deze klas, zodat hij maar 1x wordt opgebouwd, 
        /// anders heb je problemen met hoofdletters in taalbestanden.
        /// </summary>
        private static StartUpTypesList instance;

        /// <summary>
        /// Statische property, maakt de instantie aan bij eerste gebruik
        /// </summary>
        public static StartUpTypesList Instance => instance ?? (instance = new StartUpTypesList());

        /// <summary>
        /// Constructor
        /// </summary>
        private StartUpTypesList()
        {
            // Filled on creation, so the first Instance access already has entries.
            Update();
        }

        /// <summary>
        /// Update / vulling van deze lijst. Gekozen voor update-methode, omdat taal of bepaalde settings
        /// kunnen worden veranderd gedurende de uitvoering. Zodat deze lijst ook actueel blijft.
        /// </summary>
        public void Update()
        {
            // Cleared first because Add throws on a key that already exists, so a second Update
            // would otherwise fail on StartUpPage.
            Clear();
            // Texts are converted on every Update, so a language change shows up after the next
            // call.
            var sut = new StartUpTypeValueConverter();

            Add(StartUpTypes.StartUpPage, (string) sut.Convert(StartUpTypes.StartUpPage, null, null, null));
            Add(StartUpTypes.Commander, (string) sut.Convert(StartUpTypes.Commander, null, null, null));
            // Optional modes depend on configuration flags read at Update time; a settings change
            // needs another Update to add or drop them.
            if (ConfigSession.Instance.QCommanderActive)
            {
                Add(StartUpTypes.RQCommander, (string) sut.Convert(StartUpTypes.RQCommander, null, null, null));
            }
            if (ConfigSession.Instance.RQCommanderOverlayActive)
            {
                Add(StartUpTypes.RQCommanderOverlay, (string)sut.Convert(StartUpTypes.RQCommanderOverlay, null, null, null));
            }
            Add(StartUpTypes.SQCommander, (string) sut.Convert(StartUpTypes.SQCommander, null, null, null));
            if (ConfigSession.Instance.RPCommanderActive)
            {
                Add(StartUpTypes.RPCommander, (string) sut.Convert(StartUpTypes.RPCommander, null, null, null));
            }
            if (ConfigSession.Instance.TQCommanderActive)
            {
                Add(StartUpTypes.TQCommander, (string) sut.Convert(StartUpTypes.TQCommander, null, null, null));
            }
        }
    }
}
