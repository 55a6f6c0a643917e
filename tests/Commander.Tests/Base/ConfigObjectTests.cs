/*
 * Checks that ConfigObject saves its settings to Commander.xml and reads them back, uses its
 * constants when the file is missing, clamps values that are out of range, and names the program
 * and keeps view flags per session. Each test gets a new config from Fresh, whose Init loads from
 * the settings directory. The field initializer registers a TestEnvironment rooted in a unique
 * temp folder, so that directory is _root/SettingsDirectory and no saved file exists at the start.
 * Dispose puts the shared config and environment back.
 */
using System;
using System.IO;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Xunit;

namespace Commander.Tests.Base
{
	[Collection("Base")]
	public class ConfigObjectTests : IDisposable
	{
		private readonly string _root = TestEnvironment.Register(Path.Combine(Path.GetTempPath(), "Base_" + Guid.NewGuid().ToString("N")));

		public void Dispose()
		{
			// Restore puts back the shared config that Fresh replaced. The temp folder exists only
			// if a test saved into it.
			TestEnvironment.Restore();
			if (Directory.Exists(_root))
				Directory.Delete(_root, true);
		}

		private static ConfigObject Fresh()
		{
			// Nulling the instance makes the next read of Instance hand out a new object, which
			// SaveThenLoad checks with NotSame. Init then loads whatever Commander.xml holds.
			ConfigObject.Instance = null;
			ConfigObject.Instance.Init();
			return ConfigObject.Instance;
		}

		[Fact]
		public void SaveThenLoadKeepsTheValues()
		{
			var config = Fresh();
			var station = Guid.NewGuid();
			config.DataPollingInterval = 7;
			config.ProtocolMaxLength = 120;
			config.IPCallConnectTimeOut = 300;
			config.DefaultStationID = station;
			config.UnitTypeDistance = UnitTypes.Feet;
			config.Save();
			Assert.True(File.Exists(Path.Combine(_root, "SettingsDirectory", "Commander.xml")));

			var loaded = Fresh();
			Assert.NotSame(config, loaded);
			Assert.Equal(7, loaded.DataPollingInterval);
			Assert.Equal(120, loaded.ProtocolMaxLength);
			Assert.Equal(300, loaded.IPCallConnectTimeOut);
			Assert.Equal(station, loaded.DefaultStationID);
			Assert.Equal(UnitTypes.Feet, loaded.UnitTypeDistance);
		}

		[Fact]
		public void ProfilerSectionColumnsKeepDepthAndWidthApart()
		{
			var config = Fresh();
			var session = config.ProgramSession;
			// The profiler's columns are kept only while its module is licensed.
			var rpactive = ConfigSession.Instance.RPCommanderActive;
			// ConfigSession is a process-wide singleton, so its licence flag and the session are
			// put back even when an assert fails.
			try
			{
				ConfigSession.Instance.RPCommanderActive = true;
				config.ProgramSession = ProgramSession.Profiler;
				config.ProfilerSectionColumnDepth = true;
				config.ProfilerSectionColumnWidth = false;
				config.Save();

				var loaded = Fresh();
				Assert.True(loaded.ProfilerSectionColumnDepth);
				Assert.False(loaded.ProfilerSectionColumnWidth);
			}
			finally
			{
				config.ProgramSession = session;
				ConfigSession.Instance.RPCommanderActive = rpactive;
			}
		}

		[Fact]
		public void MissingFileGivesTheDefaults()
		{
			var config = Fresh();
			Assert.False(File.Exists(Path.Combine(_root, "SettingsDirectory", "Commander.xml")));
			Assert.Equal(ConfigConstants.CONFIG_DEF_POLLINGINTERVAL, config.DataPollingInterval);
			Assert.Equal(ConfigConstants.CONFIG_DEF_PROTOCOL_MAXLENGTH, config.ProtocolMaxLength);
			Assert.Equal(ConfigConstants.CONFIG_DEF_IPCALLCONNECTTIMEOUT, config.IPCallConnectTimeOut);
			Assert.Equal(UnitTypes.Meter, config.UnitTypeDistance);
		}

		[Fact]
		public void OutOfRangeValuesAreClamped()
		{
			var config = Fresh();
			// 1000 is above the allowed maximum and 1 is below the minimum, so each setter stores
			// the bound instead.
			config.ProtocolMaxLength = 1000;
			config.IPCallConnectTimeOut = 1;
			Assert.Equal(ConfigConstants.CONFIG_MAX_PROTOCOL_MAXLENGTH, config.ProtocolMaxLength);
			Assert.Equal(ConfigConstants.CONFIG_MIN_IPCALLCONNECTTIMEOUT, config.IPCallConnectTimeOut);
		}
	
		[Theory]
		[InlineData(ProgramSession.TQ, "TQ-Commander", true)]
		[InlineData(ProgramSession.Profiler, "RP-Commander", true)]
		[InlineData(ProgramSession.QCommander, "Q-Commander", false)]
		[InlineData(ProgramSession.RQCommanderOverlay, "RQ-Commander", false)]
		[InlineData(ProgramSession.Commander, "Commander", false)]
		public void SessionNamesTheProgram(ProgramSession session, string name, bool sessioninit)
		{
			var config = Fresh();
			// Starting from Commander gives every case the same previous session before the
			// switch.
			config.ProgramSession = ProgramSession.Commander;
			config.ProgramSession = session;
			Assert.Equal(name, config.ProgramName);
			Assert.Equal(sessioninit, config.ProgramSessionInit);
		}

		[Fact]
		public void SessionsKeepTheirOwnViewFlags()
		{
			var config = Fresh();
			config.ProgramSession = ProgramSession.QCommander;
			config.ShowStation = false;
			config.ProgramSession = ProgramSession.Commander;
			config.ShowStation = true;
			config.ProgramSession = ProgramSession.SQCommander;
			config.ShowStation = true;
			// SQCommander does not take the flag: it still reads false after being set to true.
			// QCommander and Commander each keep the value set while they were active.
			Assert.False(config.ShowStation);
			config.ProgramSession = ProgramSession.QCommander;
			Assert.False(config.ShowStation);
			config.ProgramSession = ProgramSession.Commander;
			Assert.True(config.ShowStation);
		}
	}
}
