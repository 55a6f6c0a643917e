/*
 * Checks how LanguageMng resolves text keys. It looks up its resource tables in turn, then asks
 * the MelvatoLngMng fallback, and a key found nowhere comes back wrapped in asterisks. Some tables
 * answer with the key itself as the text. The culture test walks through all listed languages and
 * restores English in finally, because the manager is a shared singleton.
 */
using System.Globalization;
using Commander.Core.Lng;
using Melvato.Core.Lng;
using Xunit;

namespace Commander.Tests.Lng
{
    public class LanguageMngTests
    {
        [Theory]
        [InlineData("AdditionalTimeSettingsLabelAdditionalStorageIntervals", "Additional storage intervals")] // OverlayRes default text
        [InlineData("OverlayTitleExistingStation", "Existing station \"{0}\"")]                             // unescaped from the designer comment
        [InlineData("BaseDevices", "BaseDevices")]                                                           // LanguageRes
        [InlineData("AssistantButtonCalibrationBackToAddition", "AssistantButtonCalibrationBackToAddition")] // TQRes
        [InlineData("AssistantInfoBluetoothSwitchOn", "AssistantInfoBluetoothSwitchOn")]                     // MelvatoLngMng fallback
        [InlineData("NoSuchKey", "*NoSuchKey*")]                                                             // miss
        public void GetString_LooksUpTheTablesInOrder(string key, string expected)
        {
            Assert.Equal(expected, LanguageMng.Instance.GetString(key));
        }

        [Theory]
        [InlineData("en", "AssistantInfoBluetoothSwitchOn", "AssistantInfoBluetoothSwitchOn")]
        [InlineData("de", "AssistantInfoBluetoothSwitchOn", "*AssistantInfoBluetoothSwitchOn*")] // the fallback only looks up "en"
        [InlineData("de", "AdditionalTimeSettingsLabelAdditionalStorageIntervals", "Additional storage intervals")]
        public void GetString_WithLanguage(string lng, string key, string expected)
        {
            // With a language given, the fallback only answers for "en", so with "de" the fallback
            // key becomes a miss. The OverlayRes text is still returned for "de".
            Assert.Equal(expected, LanguageMng.Instance.GetString(key, lng));
        }

        [Fact]
        public void CultureSwitch_ReachesFallbackAndKeepsNeutralTexts()
        {
            var mng = LanguageMng.Instance;
            // The loop below walks exactly these fifteen names.
            Assert.Equal(15, mng.Languages.Count);
            try
            {
                foreach (string name in mng.Languages.Keys)
                {
                    mng.CultureInfo = new CultureInfo(name);
                    // Setting the culture on LanguageMng passes it on to MelvatoLngMng.
                    Assert.Equal(name, MelvatoLngMng.Instance.CultureInfo.Name);
                    // No table has texts for a culture of its own: the neutral texts are shown.
                    Assert.Equal("Additional storage intervals", mng.GetString("AdditionalTimeSettingsLabelAdditionalStorageIntervals"));
                    Assert.Equal("*NoSuchKey*", mng.GetString("NoSuchKey"));
                }
            }
            finally
            {
                mng.CultureInfo = new CultureInfo("en");
            }
        }
    }
}
