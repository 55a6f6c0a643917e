/*
 * Tests of the Melvato frame layer: requests are built with their CRC16, and replies are checked
 * in two stages. CheckResponseFrame checks the CRC and the address and returns the content, then
 * CheckResponseContent compares that content with the request it answers. Each failure gives null
 * and sets ProtocolObject.Error, except a device error, whose text comes back with the error set.
 * The last test runs one read through ConnectionObject over an in-memory stream registered with
 * MvvmCross, so it depends on the shared connection singleton.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Progress;
using Commander.Core.Connection;
using Commander.Core.Protocol;
using Commander.Core.Protocol.Models.Constants;
using Commander.Core.Protocol.Models.MelvatoProtocol;
using Commander.Tests.Connection;
using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Parameters;
using MvvmCross;
using Xunit;

namespace Commander.Tests.Protocol
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which matters because the last test
    /// registers IoC singletons and connects the shared ConnectionObject.
    /// </summary>
    [Collection(ConnectionCollection.Name)]
    public class MelvatoProtocolTests
    {
        /// <summary>Builds a reply frame as a device sends it: #A + address + content + | + CRC + ;</summary>
        private static byte[] Reply(string address, string content, string crc = null)
        {
            // The CRC covers everything up to and including the closing "|", e.g. Reply("0001",
            // "ok*") hashes "#A0001ok*|" and appends the four CRC characters and ";".
            string frame = "#A" + address + content + "|";
            // Passing a crc overrides the computed one, which is how the bad-CRC test builds a
            // frame that fails the check.
            return Encoding.Latin1.GetBytes(frame + (crc ?? MelvatoProtocolCRC16.Calculate(frame)) + ";");
        }

        /// <summary>
        /// Key 0 and device 1 give the address "0001", which the reply frames below must repeat.
        /// </summary>
        private static ProtocolObject Device0001() => new ProtocolObject { ComplexeKey = 0, DeviceNumber = 1 };

        [Theory]
        [InlineData("#S9999_bq90|", "FF79")]
        [InlineData("#W0001$mt|", "BE85")]
        [InlineData("#R0001_010cv|", "EA62")]
        public void Crc16_OfFrame(string frame, string crc)
        {
            // The string overload returns the CRC as hex text, while the byte overload returns the
            // number, so parsing the text as base 16 must give the same value.
            Assert.Equal(crc, MelvatoProtocolCRC16.Calculate(frame));
            Assert.Equal(Convert.ToUInt16(crc, 16), MelvatoProtocolCRC16.Calculate(Encoding.Latin1.GetBytes(frame)));
        }

        [Fact]
        public void AddFrame_SilentBroadcast_IsTheCodesOwnFrame()
        {
            var protocol = new ProtocolObject();

            // A new ProtocolObject with no device set goes out as 9999, and the whole frame
            // matches the first CRC row above.
            Assert.Equal("#S9999_bq90|FF79;", MelvatoProtocol.AddFrame(protocol, "_bq90", ProtocolMessages.Silent));
        }

        [Fact]
        public void AddFrame_ReadToBroadcast_Refused()
        {
            var protocol = new ProtocolObject();

            // A read cannot be sent to the broadcast address, so AddFrame returns no frame and
            // leaves the reason in Error.
            Assert.Null(MelvatoProtocol.AddFrame(protocol, "AA|", ProtocolMessages.Read));
            Assert.Equal(ProtocolErrors.RequestComplexeKeyInvalid, protocol.Error);
        }

        [Fact]
        public void GoodReply_ContentAfterPrefix()
        {
            var protocol = Device0001();
            string request = MelvatoProtocol.AddFrame(protocol, "*", ProtocolMessages.Identify);

            // The Identify request was "*" and the reply content is "ok*" plus text, so the
            // content check strips "ok*" and keeps the leading space.
            string frame = MelvatoProtocol.CheckResponseFrame(protocol, Reply("0001", "ok* O:0x9470 T:40"), ProtocolMessages.Identify);
            string content = MelvatoProtocol.CheckResponseContent(protocol, frame, request);

            Assert.Equal(" O:0x9470 T:40", content);
            Assert.Equal(ProtocolErrors.None, protocol.Error);
        }

        [Fact]
        public void BroadcastRequest_AdoptsAddressOfReply()
        {
            var protocol = new ProtocolObject();

            // With no device set, the sender of the reply is accepted and its address is stored
            // for the requests that follow.
            Assert.NotNull(MelvatoProtocol.CheckResponseFrame(protocol, Reply("0203", "ok*"), ProtocolMessages.Identify));
            Assert.Equal("0203", protocol.ProtocolAddress);
        }

        [Fact]
        public void BadCrc_Refused()
        {
            var protocol = Device0001();

            Assert.Null(MelvatoProtocol.CheckResponseFrame(protocol, Reply("0001", "ok*", "0000"), ProtocolMessages.Identify));
            Assert.Equal(ProtocolErrors.ResponseCRC16Invalid, protocol.Error);
        }

        [Theory]
        [InlineData("0002", ProtocolErrors.ResponseDeviceNumberWrong)]
        [InlineData("0501", ProtocolErrors.ResponseComplexeKeyWrong)]
        public void WrongAddress_Refused(string address, ProtocolErrors error)
        {
            var protocol = Device0001();

            // The first two digits are checked against the key and the last two against the
            // device: "0002" keeps key 00 but names device 02, while "0501" keeps device 01 but
            // names key 05.
            Assert.Null(MelvatoProtocol.CheckResponseFrame(protocol, Reply(address, "ok*"), ProtocolMessages.Identify));
            Assert.Equal(error, protocol.Error);
        }

        [Fact]
        public void DeviceError_ReturnedWithError()
        {
            var protocol = Device0001();
            string request = MelvatoProtocol.AddFrame(protocol, "AA|AB|", ProtocolMessages.Read);

            // A reply starting with "&" is a device error, and the content comes back unchanged
            // instead of null.
            string frame = MelvatoProtocol.CheckResponseFrame(protocol, Reply("0001", "&0x20107211"), ProtocolMessages.Read);
            string content = MelvatoProtocol.CheckResponseContent(protocol, frame, request);

            Assert.Equal("&0x20107211", content);
            Assert.Equal(ProtocolErrors.DeviceError, protocol.Error);
        }

        [Fact]
        public void NotAvailable_Refused()
        {
            var protocol = Device0001();
            string request = MelvatoProtocol.AddFrame(protocol, "$pt", ProtocolMessages.Read);

            // "na" followed by the requested command means the device lacks it, so the content
            // check returns null.
            string frame = MelvatoProtocol.CheckResponseFrame(protocol, Reply("0001", "na$pt"), ProtocolMessages.Read);

            Assert.Null(MelvatoProtocol.CheckResponseContent(protocol, frame, request));
            Assert.Equal(ProtocolErrors.ResponseCommandNotAvailable, protocol.Error);
        }

        [Fact]
        public void ReadReply_FieldCountMustMatch()
        {
            var protocol = Device0001();
            string request = MelvatoProtocol.AddFrame(protocol, "AA|AB|", ProtocolMessages.Read);

            // Two fields were requested ("AA|AB|") but only one came back, so the count check
            // refuses the reply.
            string frame = MelvatoProtocol.CheckResponseFrame(protocol, Reply("0001", "AA=7"), ProtocolMessages.Read);

            Assert.Null(MelvatoProtocol.CheckResponseContent(protocol, frame, request));
            Assert.Equal(ProtocolErrors.ResponseContentCommandCountWrong, protocol.Error);
        }

        [Fact]
        public async Task SendStringTriggered_ReadsValuesFromConnectedDevice()
        {
            var factory = new MemoryStreamFactory();
            // The fake device answers only the exact framed read request, so any change to the
            // frame layout leaves it silent and the test fails.
            factory.Stream.Device = request => request == "#R0001AA|AB|" + MelvatoProtocolCRC16.Calculate("#R0001AA|AB|") + ";"
                ? Encoding.Latin1.GetString(Reply("0001", "AA=7|AB=8"))
                : null;
            // One factory is registered as both stream and logger factory, so ConnectionObject
            // gets the in-memory stream instead of a real socket.
            Mvx.IoCProvider.RegisterSingleton<IStreamFactory>(factory);
            Mvx.IoCProvider.RegisterSingleton<ILoggerFactory>(factory);
            Assert.Equal(0, await ConnectionObject.Instance.Connect(DataSource.socket, new SocketParams("127.0.0.1", 4646)));
            var protocol = Device0001();

            bool ok = await protocol.SendStringTriggeredTask("AA|AB|", ";", ProtocolTypes.MelvatoProtocol, ProtocolMessages.Read, 2, 0, false, CancellationToken.None, new Progress<ProtocolProgress>());

            Assert.True(ok);
            // Response holds only the content, without the frame prefix, address, CRC or ";".
            Assert.Equal("AA=7|AB=8", protocol.Response);
            // Disconnecting leaves the singleton closed for later tests in the collection.
            await ConnectionObject.Instance.Disconnect();
        }
    }
}
