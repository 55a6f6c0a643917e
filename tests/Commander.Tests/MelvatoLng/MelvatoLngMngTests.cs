/*
 * Tests the language manager's lookup: a known key returns its text, an unknown key returns the
 * key wrapped in asterisks, and with an explicit language only exactly "en" is looked up.
 */
using Melvato.Core.Lng;
using Xunit;

namespace Commander.Tests.MelvatoLng
{
    public class MelvatoLngMngTests
    {
        [Fact]
        public void GetString_HeldKey_ReturnsItsText()
        {
            // For this key the stored text equals the key itself.
            Assert.Equal("AssistantInfoBluetoothSwitchOn", MelvatoLngMng.Instance.GetString("AssistantInfoBluetoothSwitchOn"));
        }

        [Fact]
        public void GetString_UnknownKey_ReturnsKeyBetweenAsterisks()
        {
            Assert.Equal("*NoSuchKey*", MelvatoLngMng.Instance.GetString("NoSuchKey"));
        }

        /// <summary>
        /// "de" and "en-US" both give the asterisk form, so "en-US" does not fall back to "en".
        /// </summary>
        [Theory]
        [InlineData("en", "AssistantInfoBluetoothSwitchOn")]
        [InlineData("de", "*AssistantInfoBluetoothSwitchOn*")]
        [InlineData("en-US", "*AssistantInfoBluetoothSwitchOn*")]
        public void GetString_WithLanguage_OnlyEnLooksUp(string lng, string expected)
        {
            Assert.Equal(expected, MelvatoLngMng.Instance.GetString("AssistantInfoBluetoothSwitchOn", lng));
        }
    }
}
