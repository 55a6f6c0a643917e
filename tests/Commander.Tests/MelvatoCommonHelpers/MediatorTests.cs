/*
 * Tests the static message mediator. Callbacks are keyed by message name, and a callback
 * registered twice is called once. Unregistering stops delivery, and an exception in one callback
 * does not stop later ones from running.
 */
using System;
using System.Collections.Generic;
using Melvato.Core.Common.Helpers.Mediators;
using Xunit;

namespace Commander.Tests.MelvatoCommonHelpers
{
	public class MediatorTests
	{
		[Fact]
		public void RegisterNotifyUnregister()
		{
			// A unique message name keeps this test apart from other registrations on the shared
			// static mediator.
			string message = "MelvatoCommonHelpers_" + Guid.NewGuid().ToString("N");
			var received = new List<object>();
			Action<object> callback = args => received.Add(args);

			Mediator.Register(message, callback);
			// Registered twice, yet received holds 42 only once.
			Mediator.Register(message, callback);
			Mediator.NotifyColleagues(message, 42);
			Mediator.NotifyColleagues("other" + message, 1);
			Assert.Equal(new List<object> { 42 }, received);

			Mediator.Unregister(message, callback);
			Mediator.NotifyColleagues(message);
			Assert.Single(received);
		}

		[Fact]
		public void FailingColleagueDoesNotStopOthers()
		{
			string message = "MelvatoCommonHelpers_" + Guid.NewGuid().ToString("N");
			int calls = 0;
			Action<object> failing = args => throw new InvalidOperationException("x");
			Action<object> counting = args => calls++;
			Mediator.Register(message, failing);
			Mediator.Register(message, counting);
			Mediator.NotifyColleagues(message, null);
			Assert.Equal(1, calls);
			// Unregistering leaves the static registry as it was for other tests.
			Mediator.Unregister(message, failing);
			Mediator.Unregister(message, counting);
		}
	}
}
