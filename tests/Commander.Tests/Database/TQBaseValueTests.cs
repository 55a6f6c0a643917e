using System;
using Commander.Core.Database.Models.Items.TQ;
using Xunit;

namespace Commander.Tests.Database
{
    /// <summary>
    /// Tracer base value line: a straight line between two time-stamped points.
    /// </summary>
    public class TQBaseValueTests
    {
        [Fact]
        public void BaseValue_CopiedIntoUsedObject_FollowsTheCopiedLine()
        {
            // start (t0, 2), end (t0 + 10 s, 4): halfway the line is at 3
            DateTime t0 = new DateTime(2024, 5, 1, 10, 0, 0);
            var reference = new TQBaseValueObject();
            reference.LinePointStart = new TQBaseValueLinePoint(t0, 2.0);
            reference.LinePointEnd = new TQBaseValueLinePoint(t0.AddSeconds(10), 4.0);

            var basevalue = new TQBaseValueObject();
            basevalue.BaseValue(t0);
            basevalue.CopyFrom(reference);

            Assert.Equal(3.0, basevalue.BaseValue(t0.AddSeconds(5)), 4);
        }
    }
}
