/*
 * Tests the static logging facade that writes through Serilog's global Log.Logger, putting a
 * caller label before each message. Capture swaps in a logger that sends every event to an
 * in-memory sink, runs the write, and restores the previous logger. It returns the single event
 * whose text ends with a unique marker. The tests then check the level mapping and how string,
 * object and null callers are labelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvato.Core.Logging;
using Serilog;
using ILogEventSink = Serilog.Core.ILogEventSink;
using Serilog.Events;
using Xunit;

namespace Commander.Tests.MelvatoLogging
{
    /// <summary>
    /// Tests that set the static Serilog Log.Logger join this collection, so they never run at the same time.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class SerilogLoggerCollection
    {
        /// <summary>
        /// Used by both the definition and the Collection attribute, so they name the same
        /// collection.
        /// </summary>
        public const string Name = "Serilog Log.Logger";
    }

    [Collection(SerilogLoggerCollection.Name)]
    public class LoggerTests
    {
        /// <summary>
        /// Keeps events in memory; the lock guards the list against emits from other threads.
        /// </summary>
        private sealed class ListSink : ILogEventSink
        {
            public readonly List<LogEvent> Events = new List<LogEvent>();

            public void Emit(LogEvent logEvent)
            {
                lock (Events)
                    Events.Add(logEvent);
            }
        }

        private static LogEvent Capture(Action<string> write)
        {
            var sink = new ListSink();
            var previous = Log.Logger;
            // The Verbose minimum lets events of every level reach the sink.
            Log.Logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.Sink(sink).CreateLogger();
            // A unique marker picks this call's event out of anything else logged meanwhile.
            string marker = "msg-" + Guid.NewGuid().ToString("N");
            try
            {
                write(marker);
            }
            finally
            {
                // Restored in finally, so a throwing write still leaves the global logger as it
                // was.
                Log.Logger = previous;
            }
            // Single throws if no event or more than one ends with the marker.
            lock (sink.Events)
                return sink.Events.Single(e => e.RenderMessage().EndsWith(marker));
        }

        [Fact]
        public void ClassedError_StringCaller_WritesCallerAndMessage()
        {
            string text = null;
            var e = Capture(m => { text = m; Logger.ClassedError("Station", m); });
            Assert.Equal(LogEventLevel.Error, e.Level);
            Assert.Equal("Station " + text, e.RenderMessage());
        }

        [Fact]
        public void ClassedTrace_ObjectCaller_WritesFullTypeName()
        {
            string text = null;
            var e = Capture(m => { text = m; Logger.ClassedTrace(this, m); });
            // TRACE is written at Information level, and an object caller is labelled with its
            // type's full name.
            Assert.Equal(LogEventLevel.Information, e.Level);
            Assert.Equal("Commander.Tests.MelvatoLogging.LoggerTests " + text, e.RenderMessage());
        }

        [Fact]
        public void ClassedWarning_NullCaller_WritesUnknown()
        {
            string text = null;
            // A null caller is labelled "unknown".
            var e = Capture(m => { text = m; Logger.ClassedWarning(null, m); });
            Assert.Equal(LogEventLevel.Warning, e.Level);
            Assert.Equal("unknown " + text, e.RenderMessage());
        }

        [Theory]
        [InlineData(Logger.LOG_LEVEL.TRACE, LogEventLevel.Information)]
        [InlineData(Logger.LOG_LEVEL.WARN, LogEventLevel.Warning)]
        [InlineData(Logger.LOG_LEVEL.ERROR, LogEventLevel.Error)]
        public void ClassedLog_MapsLevel(Logger.LOG_LEVEL level, LogEventLevel expected)
        {
            string text = null;
            var e = Capture(m => { text = m; Logger.ClassedLog("Caller", level, m); });
            Assert.Equal(expected, e.Level);
            Assert.Equal("Caller " + text, e.RenderMessage());
        }

        [Fact]
        public void ClassedLog_UndefinedLevel_WritesNothing()
        {
            var sink = new ListSink();
            var previous = Log.Logger;
            Log.Logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.Sink(sink).CreateLogger();
            string marker = "msg-" + Guid.NewGuid().ToString("N");
            try
            {
                // 99 is not a defined LOG_LEVEL, and the marker must not appear at any level.
                Logger.ClassedLog("Caller", (Logger.LOG_LEVEL)99, marker);
            }
            finally
            {
                Log.Logger = previous;
            }
            lock (sink.Events)
                Assert.DoesNotContain(sink.Events, e => e.RenderMessage().Contains(marker));
        }
    }
}
