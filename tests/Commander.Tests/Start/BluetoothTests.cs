using System;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Progress;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Models;
using Melvato.Core.Connection;
using Melvato.Platform.Droid.Connection;
using MvvmCross;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// The Bluetooth discovery of the Android platform, registered as Setup registers it, on a
    /// host without a Bluetooth adapter.
    /// </summary>
    public class BluetoothTests
    {
        [Fact]
        public async Task BluetoothCheckReportsNoBluetoothWithoutAdapter()
        {
            Mvx.IoCProvider.RegisterSingleton<IBluetoothDiscoveryFactory>(new BluetoothDiscoveryFactory());
            CommunicationBaseTaskObject task = new CommunicationBaseTaskObject();

            Assert.False(await task.CheckBluetoothTask(CancellationToken.None, new Progress<ProtocolProgress>()));

            Assert.True(task.Errors.HasFlag(CommunicationTaskErrors.ConnectionOpen));
            Assert.True(task.Warnings.HasFlag(CommunicationWarnings.BluetoothNotFound));
        }
    }
}
