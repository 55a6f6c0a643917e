/*
 * Runs the modem and dial-switch pre-init steps against a PipeConnection whose Answer function
 * plays the far end. It replies to each write about 30 ms later by feeding the pipe. Each test
 * opens the connection, builds a DealWithModem or RegisterAtDialSwitch on it and awaits preInit.
 * It then checks the returned flag, the resulting InitPrePostState, the raised events and the
 * exact bytes written. The SetCredentials tests check which credential objects each class accepts,
 * without opening anything.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Melvato.Core.Connection;
using Xunit;

namespace Commander.Tests.MelvatoConnection
{
    public class InitPrePostTests
    {
        private static async Task<PipeConnection> OpenAsync(Func<string, string> answer)
        {
            // Answer is set before anything is written, so the first command already gets a reply.
            PipeConnection connection = new PipeConnection { Answer = answer };
            // Open creates the pipe, and Feed writes to it, so replies fed before Open would have
            // no pipe to go to.
            await connection.Open();
            connection.StartEventBasedRead();
            return connection;
        }

        private static ModemInformation Modem()
        {
            return new ModemInformation { DialNumber = "0815\r", PreInitWait = 1 };
        }

        [Fact]
        public async Task ModemDialsAndGoesTransparentOnConnect()
        {
            using PipeConnection connection = await OpenAsync(sent => sent switch
            {
                "AT\r" => "AT\r\r\nOK\r\n",
                "0815\r" => "\r\nCONNECT 9600\r\n",
                _ => null,
            });
            DealWithModem modem = new DealWithModem(connection, Modem());
            int transparent = 0;
            modem.OnTransparent += o => transparent++;

            Assert.True(await modem.preInit(CancellationToken.None));

            Assert.Equal(InitPrePostState.transparent, modem.State);
            Assert.Equal(1, transparent);
            // The written text is the two writes joined: the AT command first, then the dial
            // number exactly as set, trailing carriage return included.
            Assert.Equal("AT\r0815\r", connection.WrittenText);
        }

        [Theory]
        [InlineData("\r\nNO CARRIER\r\n")]
        [InlineData("\r\nBUSY\r\n")]
        public async Task ModemIsDeclinedOnNoCarrierOrBusy(string answer)
        {
            using PipeConnection connection = await OpenAsync(sent => sent == "AT\r" ? "OK\r\n" : sent == "0815\r" ? answer : null);
            DealWithModem modem = new DealWithModem(connection, Modem());
            int declined = 0;
            modem.OnDecline += o => declined++;

            // Both NO CARRIER and BUSY end preInit with false, one OnDecline event and the
            // declined state.
            Assert.False(await modem.preInit(CancellationToken.None));

            Assert.Equal(InitPrePostState.declined, modem.State);
            Assert.Equal(1, declined);
        }

        [Fact]
        public void ModemNeedsADialNumber()
        {
            DealWithModem modem = new DealWithModem(new PipeConnection());

            // A ModemInformation without a dial number throws, while a credential object of the
            // other kind is refused with false.
            Assert.Throws<ArgumentOutOfRangeException>(() => modem.SetCredentials(new ModemInformation()));
            Assert.False(modem.SetCredentials(new RegisterInformation()));
        }

        private static RegisterInformation Station()
        {
            // The timeout is given as 5000 and reads back below as GenerousOverallTimeoutSeconds
            // 5, so it is taken in milliseconds.
            return new RegisterInformation { SerialNr = "00000012", StationID = "A", IMSI = "123lazy159empty", timeout = 5000 };
        }

        [Theory]
        [InlineData("<->", true, InitPrePostState.transparent)]
        [InlineData(">x<", false, InitPrePostState.declined)]
        public async Task DialSwitchAnswersTheRegistrationLine(string answer, bool accepted, InitPrePostState state)
        {
            using PipeConnection connection = await OpenAsync(sent => "welcome " + answer);
            RegisterAtDialSwitch register = new RegisterAtDialSwitch(connection, Station());

            Assert.Equal(accepted, await register.preInit(CancellationToken.None));

            Assert.Equal(state, register.State);
            // The registration line is serial, ";", station ID, ":", IMSI, "!" and CRLF, written
            // once.
            Assert.Equal("00000012;A:123lazy159empty!\r\n", connection.WrittenText);
            Assert.Equal(5, register.GenerousOverallTimeoutSeconds);
        }

        [Fact]
        public async Task DialSwitchWithoutAnswerTimesOut()
        {
            using PipeConnection connection = await OpenAsync(sent => null);
            RegisterInformation station = Station();
            // With no reply at all, a 50 ms timeout keeps the test short; preInit gives false, but
            // the state stays waiting rather than declined.
            station.timeout = 50;
            RegisterAtDialSwitch register = new RegisterAtDialSwitch(connection, station);

            Assert.False(await register.preInit(CancellationToken.None));

            Assert.Equal(InitPrePostState.waiting, register.State);
        }

        [Theory]
        [InlineData("", "A", "1", true)]
        [InlineData("12", "", "1", true)]
        [InlineData("", "", "1", false)]
        [InlineData("12", "A", "", false)]
        public void DialSwitchNeedsImsiAndSerialOrStation(string serial, string station, string imsi, bool accepted)
        {
            RegisterAtDialSwitch register = new RegisterAtDialSwitch(new PipeConnection());

            // An IMSI is required, together with a serial number or a station ID; either one alone
            // is enough, and neither is refused.
            Assert.Equal(accepted, register.SetCredentials(new RegisterInformation { SerialNr = serial, StationID = station, IMSI = imsi }));
        }
    }
}
