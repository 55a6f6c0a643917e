using System.IO;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Platform.Droid.Common.Services;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// User interaction of the Android platform on the host: a text form answered with the
    /// configured default.
    /// </summary>
    public class DroidUserInteractionTests
    {
        [Fact]
        public async Task QuestionIsWrittenAndAnsweredWithTheDefault()
        {
            StringWriter output = new StringWriter();
            DroidUserInteraction interaction = new DroidUserInteraction(output) { DefaultConfirm = true };

            bool answer = await interaction.ConfirmAsync("Disconnect?", "Station", "Yes", "No");

            Assert.True(answer);
            Assert.Equal("+-- Station\n| Disconnect?\n| [Yes] [No]\n+-> Yes\n", output.ToString().Replace("\r\n", "\n"));
        }

        [Fact]
        public async Task WithoutSettingsQuestionsAreCancelled()
        {
            StringWriter output = new StringWriter();
            DroidUserInteraction interaction = new DroidUserInteraction(output);
            bool? confirmed = null;

            interaction.Confirm("Overwrite?", result => confirmed = result);
            ConfirmThreeButtonsResponse three = await interaction.ConfirmThreeButtonsAsync("Save changes?");

            Assert.False(confirmed);
            Assert.Equal(ConfirmThreeButtonsResponse.Cancel, three);
            Assert.Contains("+-> Cancel", output.ToString());
        }

        [Theory]
        [InlineData(ConfirmThreeButtonsResponse.Yes, "Save")]
        [InlineData(ConfirmThreeButtonsResponse.No, "Discard")]
        [InlineData(ConfirmThreeButtonsResponse.Cancel, "Back")]
        public async Task ThreeButtonsAnswerWithTheChosenButton(ConfirmThreeButtonsResponse answer, string button)
        {
            StringWriter output = new StringWriter();
            DroidUserInteraction interaction = new DroidUserInteraction(output) { DefaultThreeButtons = answer };

            Assert.Equal(answer, await interaction.ConfirmThreeButtonsAsync("Save changes?", null, "Save", "Discard", "Back"));
            Assert.Contains("| [Save] [Discard] [Back]", output.ToString());
            Assert.Contains("+-> " + button, output.ToString());
        }

        [Fact]
        public void AlertCallsDoneAndWaitInfoIsWrittenOncePerChange()
        {
            StringWriter output = new StringWriter();
            DroidUserInteraction interaction = new DroidUserInteraction(output);
            bool done = false;

            interaction.Alert("Line 1\nLine 2", () => done = true, "Info");
            interaction.WaitInfo(true);
            interaction.WaitInfo(true);
            interaction.WaitInfo(false);

            Assert.True(done);
            Assert.Equal("+-- Info\n| Line 1\n| Line 2\n| [OK]\n+-> OK\n[... please wait ...]\n[... done ...]\n", output.ToString().Replace("\r\n", "\n"));
        }
    }
}
