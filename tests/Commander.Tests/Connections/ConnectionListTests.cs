/*
 * Runs each case on ConnectionParamListObject.Instance with the shared
 * StationsTestEnvironment.Config, so files and list entries remain from one test to the next. For
 * that reason each test uses its own labels, and the SelectConnection test compares counts with
 * the number it started with. NewConnection prepares CopiedConnection as the copy being edited,
 * SaveConnection writes it to a file in the config's ConnectionsDirectory, and Init rebuilds
 * Connections from those files. A value that survives Init has therefore gone through the file.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Commander.Core.Connections.Helper.Connection;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Tests.Stations;
using Xunit;

namespace Commander.Tests.Connections
{
    /// <summary>
    /// The connection list: connections saved to the connections folder, loaded back on Init,
    /// and picked (or made) by ConnectionsHelpers.SelectConnection.
    /// </summary>
    [Collection("StationsList")]
    public class ConnectionListTests
    {
        [Fact]
        public void SavedConnectionIsLoadedBackFromItsFile()
        {
            var config = StationsTestEnvironment.Config;
            ConnectionParamListObject list = ConnectionParamListObject.Instance;

            list.NewConnection();
            ConnectionParamObject connection = list.CopiedConnection;
            connection.Label = "Round trip 7";
            connection.Type = ConnectionType.Serial;
            connection.Port = 7;
            connection.BaudRate = 9600;
            connection.ParityStopBits = ConnectionParityStopBits.OddParityOneStopBit;
            connection.RTSCTS = true;
            Assert.True(list.SaveConnection(connection));
            Assert.True(File.Exists(connection.FileName));
            Assert.Equal(config.ConnectionsDirectory, Path.GetDirectoryName(connection.FileName));
            // the list reuses its copied connection for the selection made by Init
            System.Guid id = connection.ID;

            // Init reloads from disk. The connection found by label afterwards must keep the saved
            // ID, port, baud rate, parity and flow control, and XonXoff stays false because it was
            // never set.
            list.Init();

            ConnectionParamObject loaded = list.Connections.Single(c => c.Label == "Round trip 7");
            Assert.Equal(id, loaded.ID);
            Assert.Equal(ConnectionType.Serial, loaded.Type);
            Assert.Equal(7, loaded.Port);
            Assert.Equal(9600, loaded.BaudRate);
            Assert.Equal(ConnectionParityStopBits.OddParityOneStopBit, loaded.ParityStopBits);
            Assert.True(loaded.RTSCTS);
            Assert.False(loaded.XonXoff);
        }

        [Fact]
        public void SecondConnectionWithSameLabelIsRefused()
        {
            var config = StationsTestEnvironment.Config;
            ConnectionParamListObject list = ConnectionParamListObject.Instance;
            list.NewConnection();
            list.CopiedConnection.Label = "Twice";
            list.CopiedConnection.Type = ConnectionType.Socket;
            Assert.True(list.SaveConnection(list.CopiedConnection));

            list.NewConnection();
            list.CopiedConnection.Label = "TWICE";
            list.CopiedConnection.Type = ConnectionType.Socket;

            // Labels are compared without regard to case, so TWICE is refused after Twice and the
            // list still holds only one of them.
            Assert.False(list.SaveConnection(list.CopiedConnection));
            Assert.Single(list.Connections, c => c.Label.ToUpper() == "TWICE");
        }

        [Fact]
        public async Task SelectedConnectionCannotTakeTheLabelOfAnother()
        {
            var config = StationsTestEnvironment.Config;
            ConnectionParamListObject list = ConnectionParamListObject.Instance;
            list.NewConnection();
            list.CopiedConnection.Label = "Taken";
            list.CopiedConnection.Type = ConnectionType.Socket;
            Assert.True(list.SaveConnection(list.CopiedConnection));
            System.Guid taken = list.CopiedConnection.ID;
            list.NewConnection();
            list.CopiedConnection.Label = "Mine";
            list.CopiedConnection.Type = ConnectionType.Socket;
            Assert.True(list.SaveConnection(list.CopiedConnection));

            // the selected connection is renamed to the label of the other one
            list.CopiedConnection.Label = "Taken";
            // The async save reports -85 for the label clash instead of writing the selected
            // connection.
            Assert.Equal(-85, await list.SaveConnectionAsync(list.CopiedConnection));
            // Copying the selected connection back over the copy undoes the refused rename, so the
            // edit does not carry into later tests through the shared list.
            list.CopiedConnection.CopyFrom(list.SelectedConnection, false);

            // After the reload, Taken still has its first ID and Mine is still there once, so the
            // refused save changed no file.
            list.Init();
            Assert.Equal(taken, list.Connections.Single(c => c.Label == "Taken").ID);
            Assert.Single(list.Connections, c => c.Label == "Mine");
        }

        [Fact]
        public void SelectConnection_ReusesAMatchElseSavesANewOne()
        {
            var config = StationsTestEnvironment.Config;
            ConnectionParamListObject list = ConnectionParamListObject.Instance;
            int count = list.ConnectionObjects.Count;

            // none yet: a Modbus connection on port 42 is made, saved and selected
            ConnectionsHelpers.SelectConnection(ConnectionType.Serial, 42, 19200, ConnectionParityStopBits.EvenParityOneStopBit, null);
            // With no match, the call saves a new serial connection whose label ends with the port
            // and Modbus, and makes it the selected one.
            ConnectionParamObject made = list.SelectedConnection;
            Assert.Equal(count + 1, list.ConnectionObjects.Count);
            Assert.Equal(ConnectionType.Serial, made.Type);
            Assert.Equal(42, made.Port);
            Assert.EndsWith("42 (Modbus)", made.Label);
            Assert.True(File.Exists(made.FileName));

            // the same parameters select the saved one
            list.SelectedID = System.Guid.Empty;
            // With the selection cleared, the same type, port, baud rate and parity find the
            // connection made above instead of adding a new one.
            ConnectionsHelpers.SelectConnection(ConnectionType.Serial, 42, 19200, ConnectionParityStopBits.EvenParityOneStopBit, null);
            Assert.Equal(made.ID, list.SelectedConnection.ID);
            Assert.Equal(count + 1, list.ConnectionObjects.Count);

            // other flow control: a second connection, its label made unique
            var check = new ConnectionParamObject { RTSCTS = true };
            // A different flow control alone is enough for a new connection. Its label would equal
            // the first one's, so _1 is appended.
            ConnectionsHelpers.SelectConnection(ConnectionType.Serial, 42, 19200, ConnectionParityStopBits.EvenParityOneStopBit, check);
            Assert.NotEqual(made.ID, list.SelectedConnection.ID);
            Assert.Equal(count + 2, list.ConnectionObjects.Count);
            Assert.Equal(made.Label + "_1", list.SelectedConnection.Label);
        }
    }
}
